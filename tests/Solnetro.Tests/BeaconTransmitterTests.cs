/*
 * Tests the UDP beacon over loopback. A local receiver on a free port collects the datagrams while
 * the test changes the payload, pauses, changes the interval, resumes and shuts down. A further
 * test checks that empty payloads are refused. Receive timeouts turn a missing datagram into a
 * SocketException instead of a hang.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Solnetro.Network;
using Xunit;

namespace Solnetro.Tests;

public class BeaconTransmitterTests
{
    [Fact]
    public void BeaconSendsPausesResumesAndShutsDown()
    {
        // Port 0 lets the system choose a free port, which is read back two lines below.
        using var receiver = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        receiver.Client.ReceiveTimeout = 3000;
        var port = ((IPEndPoint)receiver.Client.LocalEndPoint).Port;
        IPEndPoint from = null;
        string Next() => Encoding.UTF8.GetString(receiver.Receive(ref from));

        var beacon = new BeaconTransmitter(IPAddress.Loopback, port, Encoding.UTF8.GetBytes("ping"), 50);
        // the datagrams leave with a time-to-live of 1
        var sender = (Socket)typeof(BeaconTransmitter).GetField("_sender", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(beacon);
        Assert.Equal(1, sender.GetSocketOption(SocketOptionLevel.IP, SocketOptionName.IpTimeToLive));
        beacon.BeginSend();
        Assert.Equal("ping", Next());
        Assert.Equal("ping", Next());

        beacon.Datagram = "pong";
        // Datagrams sent before the change may still carry ping, so they are skipped until pong
        // arrives.
        while (Next() != "pong")
        {
        }

        // a paused beacon stays paused when its interval changes
        beacon.Pause();
        beacon.Interval = 30;
        // Gives datagrams sent before the pause time to arrive; the loop below drains them, so
        // only later sends could still be received.
        Thread.Sleep(150);
        while (receiver.Available > 0)
            Next();
        receiver.Client.ReceiveTimeout = 300;
        // With the short timeout, Receive fails if the beacon sent nothing, which shows that
        // setting Interval did not resume it.
        Assert.Throws<SocketException>(() => Next());

        receiver.Client.ReceiveTimeout = 3000;
        beacon.Resume();
        Assert.Equal("pong", Next());

        beacon.Shutdown();
        // After Shutdown the transmitter is disposed and cannot start sending again.
        Assert.Throws<ObjectDisposedException>(() => beacon.BeginSend());
    }

    [Fact]
    public void EmptyDatagramsAreRefused()
    {
        var beacon = new BeaconTransmitter(IPAddress.Loopback, 9, Encoding.UTF8.GetBytes("x"), 1000);
        Assert.Throws<ArgumentException>(() => beacon.Datagram = "");
        Assert.Throws<ArgumentException>(() => beacon.RawDatagram = new byte[0]);
        // Both refused values leave the earlier payload in place.
        Assert.Equal("x", beacon.Datagram);
        beacon.Shutdown();
    }
}
