// STAND-IN (stubs/): the Bluebird RFID sled SDK (Bluebird.Rfid.WinRTCom.CS) is a device driver
// that is not to be had here. This plain stand-in carries only the members the pages call.
// Every call answers 0 (success). While an inventory runs it reports, as the sled would, each
// line of the text file TAGS in the app's local folder through TagReported, so a read can be
// tried with tags written there. SD_GetBatteryStatus answers through BatteryStatusChecked.
// Connection events are never raised: the stand-in sled stays connected.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Bluebird.Rfid.WinRTCom.CS.Event;

namespace Bluebird.Rfid.WinRTCom.CS
{
    // 호출하는 쪽이 한 값을 두 가지로 쓰는 곳은 두 이름이 같은 값을 갖는다
    public enum TurboMode { Off = 0, On = 1, ON = On }
    public enum Selection { Off = 0, All = 1, ALL = All }
    public enum TriggerMode { RFID = 0, BUTTON = 1, APIControlMode = 2 }
    public enum TriggerStatus { Release = 0, Press = 1, PRESS = Press, Pressed = Press }
    public enum ConnectionStatus { Disconnected = 0, DISCONNECTED = Disconnected, Connected = 1, CONNECTED = Connected }
    public enum ExceptionType { ERROR_SUCCESS = 0 }

    public class RfidReaderCs
    {
        public event EventHandler<string> TagReported;
        public event EventHandler<SledTriggerStatusChangedArgs> TriggerStatusChanged;
        public event EventHandler<SledConnectionStatusArgs> ConnectionStatusChanged;
        public event EventHandler<SledConnectionStatusArgs> SledConnectionStatusChanged;
        public event EventHandler<int> BatteryStatusChecked;

        private CancellationTokenSource inventory;

        public int RF_Open() { return 0; }
        public int RF_Close() { return RF_StopInventory(); }
        public int SD_Connect() { return 0; }
        public int SD_ConnectBarcode() { return 0; }
        public int SD_Disconnect() { return 0; }
        public int SD_SetSledWakeUp() { return 0; }
        public int SD_SetRfidServiceDeinitialize() { return 0; }

        public int SD_GetBatteryStatus()
        {
            Task.Run(() => BatteryStatusChecked?.Invoke(this, 100));
            return 0;
        }

        public int RF_PerformInventory(TurboMode turboMode, Selection selection)
        {
            RF_StopInventory();
            var running = inventory = new CancellationTokenSource();
            string tagsFile = Path.Combine(Windows.Storage.ApplicationData.Current.LocalFolder.Path, "TAGS");
            Task.Run(async () =>
            {
                while (!running.IsCancellationRequested)
                {
                    if (File.Exists(tagsFile))
                        foreach (string line in File.ReadAllLines(tagsFile))
                            TagReported?.Invoke(this, line.Trim());
                    await Task.Delay(100);
                }
            });
            return 0;
        }

        public int RF_StopInventory()
        {
            inventory?.Cancel();
            return 0;
        }
    }
}

namespace Bluebird.Rfid.WinRTCom.CS.Event
{
    public class SledTriggerStatusChangedArgs : EventArgs
    {
        public TriggerMode mode;
        public TriggerStatus status;
    }

    public class SledConnectionStatusArgs : EventArgs
    {
        public ConnectionStatus status;
        public string message;
    }
}
