/*
 * Defines the callback signature for beacon-signal events: a sender plus event arguments.
 */
namespace Solnetro.Network;

public delegate void BeaconSignalReceivedEventHandler(object sender, BeaconSignalReceivedEventArgs e);
