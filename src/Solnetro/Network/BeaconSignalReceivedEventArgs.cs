namespace Solnetro.Network;

using System;
using System.Net;

/// <summary>
/// The datagram of a received beacon signal and the endpoint it came from.
/// </summary>
public class BeaconSignalReceivedEventArgs : EventArgs
{
    public byte[] RawDatagram { get; }

    public IPEndPoint RemoteEndPoint { get; }

    public BeaconSignalReceivedEventArgs(byte[] rawDatagram, IPEndPoint remoteEndPoint)
    {
        RawDatagram = rawDatagram;
        RemoteEndPoint = remoteEndPoint;
    }
}
