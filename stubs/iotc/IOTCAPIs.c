/* Stand-in for the vendor's IOTC P2P library (IOTCAPIs.dll), which no registry serves.
   Only the functions Form1 imports. */
int IOTC_Initialize(unsigned short nUDPPort, const char *p1, const char *p2, const char *p3, const char *p4)
{
    return 0;
}

int IOTC_DeInitialize(void)
{
    return 0;
}
