/*
 * Opens a TCP connection with a time bound: the connect is started asynchronously and its wait
 * handle is waited on, so an unreachable host costs at most timeoutMSec milliseconds.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace _350Client
{
    /// <summary>
    /// Connects a TcpClient, giving up after a time limit.
    /// </summary>
    public static class TimeoutSocket
    {
        public static TcpClient Connect(IPEndPoint remoteEndPoint, int timeoutMSec)
        {
            TcpClient tcpclient = new TcpClient(remoteEndPoint.AddressFamily);
            IAsyncResult ar = tcpclient.BeginConnect(remoteEndPoint.Address, remoteEndPoint.Port, null, null);
            // On timeout the client is closed before throwing, which abandons the pending connect.
            if (!ar.AsyncWaitHandle.WaitOne(timeoutMSec, false))
            {
                tcpclient.Close();
                throw new TimeoutException("TimeOut Exception");
            }
            // A connect that fails within the time limit throws here instead.
            tcpclient.EndConnect(ar);
            return tcpclient;
        }
    }
}
