namespace Solnetro.Network;

using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Timers;

/// <summary>
/// A small snippet to transmit broadcast datagrams repeatedly.
///
/// I had to write test cases to receive UDP datagrams which are broadcast-ed
/// in the subnet. In production mode I wanted to work in the same net environment.
///
/// Since I did not find any implementation of repeated-broadcasting-UDP-sending program,
/// I had to write something myself.
///
///  Usage:
///            myBeacon = new BeaconTransmitter("Hello UDP!", 1000);
///            myBeacon.BeginSend();
///
/// Stop sending:
///            myBeacon.Shutdown();
///
/// To deviate from standard port 7021 use
///
///            myBeacon = new BeaconTransmitter(8888, "Hello UDP!", 1000);
///
/// It's also possible to deliver arbitrary byte arrays instead of strings.
///
///  NOTE:
///  tcpdump is your friend.
/// </summary>
public sealed class BeaconTransmitter
{
    public const int DefaultPort = 7021;
    /// <summary>
    /// Milliseconds between sends when no interval is passed; 2000 means one datagram every two
    /// seconds.
    /// </summary>
    public const double DefaultInterval = 2000;

    private readonly IPEndPoint _broadcastEP;
    /// <summary>
    /// Not readonly because Datagram and RawDatagram replace it while the timer may already be
    /// sending.
    /// </summary>
    private byte[] _datagram;
    private readonly Socket _sender;
    private readonly System.Timers.Timer _timer;
    private double _interval;

    #region Private fields

    private static readonly log4net.ILog _log =
        log4net.LogManager.GetLogger(typeof(BeaconTransmitter));

    #endregion Private fields

    #region Public properties

    /// <summary>
    /// Reads decode the current bytes as UTF-8, so a RawDatagram that is not valid UTF-8 comes back
    /// with replacement characters.
    /// </summary>
    public string Datagram
    {
        get => Encoding.UTF8.GetString(_datagram);
        set
        {
            // Only this setter and RawDatagram reject empty input; the constructors store whatever
            // they are given, including null.
            if (string.IsNullOrEmpty(value))
                throw new ArgumentException("Datagram may not be null or empty");

            _datagram = Encoding.UTF8.GetBytes(value);
        }
    }

    public double Interval
    {
        get => _interval;
        set
        {
            // An unchanged value skips the stop and restart, so the current period is not reset.
            if (_interval != value)
            {
                _interval = value;
                // The timer is stopped around the change and started again only if it was already
                // running, so setting Interval on a paused beacon leaves it paused.
                bool wasEnabled = _timer.Enabled;
                if (wasEnabled)
                    _timer.Stop();

                // Change interval
                _timer.Interval = _interval;

                if (wasEnabled)
                    _timer.Start();
            }
        }
    }

    public int Port => _broadcastEP.Port;

    /// <summary>
    /// Allows to set the datagram as byte array.
    /// Same as calling the constructor with a byte array for
    /// setting the datagram.
    /// </summary>
    public byte[] RawDatagram
    {
        get => _datagram;
        // The array is stored as given, not copied, so later changes by the caller alter what is
        // sent.
        set
        {
            if (value == null || value.Length == 0)
                throw new ArgumentException("RawDatagram may not be null or empty");

            _datagram = value;
        }
    }

    #endregion Public properties

    /// <summary>
    /// Initializes a new instance of the <see cref="BeaconTransmitter"/> class using
    /// the default port of 7021 and an output interval of 2000 ms. The given datagram
    /// will be transmitted every 2000 ms.
    /// </summary>
    /// <param name="datagram">The datagram to transmit.</param>
    public BeaconTransmitter(string datagram) : this(DefaultPort, Encoding.UTF8.GetBytes(datagram), DefaultInterval)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BeaconTransmitter"/> class using
    /// the default port of 7021.
    /// </summary>
    /// <param name="datagram">The datagram to transmit.</param>
    /// <param name="interval">The interval in ms.</param>
    public BeaconTransmitter(string datagram, double interval) : this(DefaultPort, Encoding.UTF8.GetBytes(datagram), interval)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BeaconTransmitter"/> class using
    /// the default port of 7021 and an output interval of 2000 ms. The given datagram
    /// will be transmitted every 2000 ms.
    /// </summary>
    /// <param name="datagram">The datagram to transmit.</param>
    public BeaconTransmitter(byte[] datagram) : this(DefaultPort, datagram, DefaultInterval)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BeaconTransmitter"/> class using an
    /// output interval of 2000 ms. The given datagram will be transmitted every 2000 ms.
    /// </summary>
    /// <param name="port">The port to transmit datagrams to.</param>
    /// <param name="datagram">The datagram to transmit.</param>
    public BeaconTransmitter(int port, string datagram) : this(port, Encoding.UTF8.GetBytes(datagram), DefaultInterval)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BeaconTransmitter"/> class.
    /// </summary>
    /// <param name="port">The port to transmit datagrams to.</param>
    /// <param name="datagram">The datagram to transmit.</param>
    /// <param name="interval">The interval in ms.</param>
    public BeaconTransmitter(int port, string datagram, double interval) : this(port, Encoding.UTF8.GetBytes(datagram), interval)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BeaconTransmitter"/> class using an
    /// output interval of 2000 ms. The given datagram will be transmitted every 2000 ms.
    /// </summary>
    /// <param name="port">The port to transmit datagrams to.</param>
    /// <param name="datagram">The datagram to transmit.</param>
    public BeaconTransmitter(int port, byte[] datagram) : this(port, datagram, DefaultInterval)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BeaconTransmitter"/> class.
    /// </summary>
    /// <param name="port">The port to transmit datagrams to.</param>
    /// <param name="datagram">The datagram to transmit.</param>
    /// <param name="interval">The interval in ms.</param>
    public BeaconTransmitter(int port, byte[] datagram, double interval) : this(IPAddress.Broadcast, port, datagram, interval)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BeaconTransmitter"/> class that transmits to
    /// the given address instead of the broadcast address.
    /// </summary>
    /// <param name="address">The address to transmit datagrams to.</param>
    /// <param name="port">The port to transmit datagrams to.</param>
    /// <param name="datagram">The datagram to transmit.</param>
    /// <param name="interval">The interval in ms.</param>
    public BeaconTransmitter(IPAddress address, int port, byte[] datagram, double interval)
    {
        // Configure sender
        _sender = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

        // Enable broadcast
        _sender.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);

        // Set TTL to 1
        _sender.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.IpTimeToLive, 1);

        // Stored with no check, so a null or empty array from a constructor fails or sends nothing
        // only once the timer fires.
        _datagram = datagram;
        _interval = interval;

        // Prepare endpoint
        _broadcastEP = new IPEndPoint(address, port);

        // Setup timers
        _timer = new System.Timers.Timer(interval);
        // Elapsed runs on a thread-pool thread, so sends can overlap with property changes made on
        // other threads.
        _timer.Elapsed += this.OnTimerElapsed;
    }

    #region Public methods

    /// <summary>
    /// Pauses the beacons.
    /// </summary>
    public void Pause()
    {
        _log.Debug("pause");
        // Only stops the timer; the socket stays open so Resume can continue with no new setup.
        _timer.Enabled = false;
    }

    /// <summary>
    /// Resumes the beacons.
    /// </summary>
    public void Resume()
    {
        _log.Debug("resume");
        // Has the same effect as BeginSend, since setting Enabled starts the timer.
        _timer.Enabled = true;
    }

    /// <summary>
    /// Disposes the timer and the socket, so Pause, Resume or BeginSend afterwards throw
    /// ObjectDisposedException.
    /// </summary>
    public void Shutdown()
    {
        _log.Debug("shutdown");
        _timer?.Stop();
        _timer?.Dispose();
        _sender?.Dispose();
    }

    /// <summary>
    /// After initialization, this method must be called to
    /// finally start the delivery of datagrams.
    /// </summary>
    public void BeginSend()
    {
        _log.Debug("begin to send");
        // Setting Enabled to true starts the timer by itself, which makes the Start call that
        // follows redundant but harmless. The first datagram goes out after one full interval, not
        // at once.
        _timer.Enabled = true;
        _timer.Start();
    }

    #endregion Public methods

    #region Private methods

    /// <summary>
    /// Each time the timer interval elapses, the datagram is sent
    /// to the broadcast endpoint.
    /// </summary>
    private void OnTimerElapsed(object sender, ElapsedEventArgs e)
    {
        // An exception thrown here is not caught in this handler, and the timer keeps firing on
        // later intervals.
        _sender.SendTo(_datagram, _broadcastEP);
    }
    #endregion Private methods
}
