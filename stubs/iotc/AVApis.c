/* Stand-in for the vendor's AV library (AVApis.dll), which no registry serves.
   Only the functions Form1 imports. */
int avInitialize(int nMaxChannelNum)
{
    return nMaxChannelNum;
}

int avDeInitialize(void)
{
    return 0;
}
