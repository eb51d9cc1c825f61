/*
 * Keeps one shared link to a USB serial printer and drives it with semicolon-terminated text
 * commands ("GET:", "SET:", "FIL:"), reading "RET:" and "STS:" replies. A 3-second timer looks up
 * the port through WMI and polls for printer and cartridge information. It counts polls in retry
 * until a reply resets the count. All received text piles up in a buffer that
 * serialPort_DataReceived matches against a fixed list of patterns, and each matching reply sends
 * the next command of one of two flows. isTransferAndPrint selects the G-code upload and print
 * flow, and isCBFirmwareUpdate selects the checksummed firmware upload. Writes are serialized and
 * paced, and results go out through OnPrintStatus, OnFirmwareUpdateStatus, OnDataReceived and
 * Main.main.UpdateUI.
 */
using System;
using System.IO.Ports;
using System.Management;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Diagnostics;
using System.Text;
using System.Timers;
using System.Threading;
using System.IO;
namespace SmartPrep.Library
{
    public sealed class SerialPortHandler
    {
        /// <summary>
        /// Private so that only Instance can build it. Building it starts the 3000 ms poll timer at
        /// once, so the first Instance access begins polling even before a port is open.
        /// </summary>
        private SerialPortHandler()
        {
            this.timer = new global::System.Timers.Timer(3000);
            this.timer.Elapsed += new ElapsedEventHandler(this.timer_Elapsed);
            this.timer.Start();
        }

        /// <summary>
        /// Runs on a timer thread. syncLock keeps a slow tick, which can sleep 200 ms, from
        /// overlapping the next one. If no matching device is found, the port is closed and
        /// printerInfo is cleared. If a device is found but no port is open yet, nothing is sent.
        /// Otherwise the printer is polled and retry goes up by one.
        /// </summary>
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (this.syncLock)
            {
                Debug.WriteLine(string.Format("Time: {0} Retry: {1}", DateTime.Now, this.retry));
                string portName = this.FindPort();
                if (string.IsNullOrEmpty(portName))
                {
                    this.printerInfo = null;

                    if (this.serialPort != null)
                    {
                        this.serialPort.Close();
                        this.serialPort.Dispose();
                        this.serialPort = null;
                    }
                }
                else if (this.serialPort != null)
                {
                    // retry goes back to 0 only when a printer-info, cartridge-info or
                    // both-slots-empty reply arrives. Four unanswered ticks take it from 0 to 4,
                    // so the fifth tick clears printerInfo, refreshes the UI and asks for both
                    // again. Each later tick does the same until a reply resets retry.
                    if (this.retry > 3)
                    {
                        this.printerInfo = null;
                        Main.main.UpdateUI();
                        Write("GET:PRINTINFO;");
                        Thread.Sleep(200);
                        Write("GET:CARTRIGEINFO;");
                    }
                    else
                    {
                        // Printer info is asked for only while it is unknown, but cartridge info
                        // is asked for on every tick.
                        if (this.printerInfo == null)
                        {
                            this.Write("GET:PRINTINFO;");  
                        }

                        this.Write("GET:CARTRIGEINFO;");  
                    }
                    this.retry++;
                }
            }
       }

        /// <summary>
        /// Only arms the firmware flow. The RET:STATEIDLE reply to the state request sends
        /// SET:UPDATECOPY|START, and the file is opened only when RET:UPDATECOPY|OK comes back.
        /// readOffset is reset so that the first read starts at the file's beginning.
        /// </summary>
        public void UpdateCBFirmware(string filePath)
        {
            this.updateFileName = filePath;
            this.isCBFirmwareUpdate = true;
            this.readOffset = 0;
            if (this.fs != null)
            {
                this.fs.Close();
                this.fs.Dispose();
                this.fs = null;
            }
            Write("GET:PRINTSTATE;");
        }

        /// <summary>
        /// Also serves as the common exit of the firmware flow, on failure and on completion. It
        /// restarts the timer that the UPDATEDATA branch stops while it sends chunks. The restart
        /// command is sent only when the caller asks for it.
        /// </summary>
        public void StopCBFirmwareUpdate(bool restartPrinter = false)
        {
            this.updateFileName = string.Empty;
            this.isCBFirmwareUpdate = false;
            this.readOffset = 0;
            if (this.fs != null)
            {
                this.fs.Close();
                this.fs.Dispose();
                this.fs = null;
            }
            if (restartPrinter)
            {
                Write("SET:RESTART;");
            }

            this.timer.Start();
        }

        /// <summary>
        /// The stop command is sent before the flags are cleared. After that, the transfer branches
        /// of serialPort_DataReceived ignore any further print-state replies because
        /// isTransferAndPrint is false.
        /// </summary>
        internal void StopPrint()
        {
            
                Write("SET:STOPPRINT;");
                this.printFileName = string.Empty;
                this.TnPFilePath = string.Empty;
                this.isTransferAndPrint = false;
                this.readOffset = 0;
                if (this.fs != null)
                {
                    this.fs.Close();
                    this.fs.Dispose();
                    this.fs = null;
                }
            
        }

        /// <summary>
        /// Refuses to start until a PRINTINFO reply has filled printerInfo. The reply chain that
        /// follows is: STATEIDLE, then FIL:MOUNTSD; MOUNTSD|OK, then GET:SDSPACE; SDSPACE, then
        /// FIL:MKD; MKD|OK, then the first FIL:DATA; each DATA|OK, then the next chunk; the end of
        /// file, then FIL:ENDWRITE; ENDWRITE|OK, then SET:STARTPRINTFILE. After that, state replies
        /// are polled until STS:PRINT|DONE.
        /// </summary>
        public void TransferAndPrint(string GCODEfilePath, string fileName)
        {
            if (printerInfo != null)
            {
                this.printFileName = fileName;
                this.TnPFilePath = GCODEfilePath;

                this.isTransferAndPrint = true;
                this.readOffset = 0;
                if (this.fs != null)
                {
                    this.fs.Close();
                    this.fs.Dispose();
                    this.fs = null;
                }
                Write("GET:PRINTSTATE;");
            }
            else if (this.OnPrintStatus != null)
            {
                this.OnPrintStatus(null, new PrintStatusEventArgs(PrinterStatusType.PrinterNotConnected, null));
            }
        }

        /// <summary>
        /// Returns the first matching device's COM name, or an empty string if no device matches.
        /// Any exception from WMI or a missing property is swallowed, and whatever portName holds
        /// at that point is returned.
        /// </summary>
        internal string FindPort()
        {
            string portName = string.Empty;
            try
            {
                ManagementObjectSearcher serialPortCollection = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PnPEntity WHERE ClassGuid=\"{4d36e978-e325-11ce-bfc1-08002be10318}\"");
                foreach (ManagementObject queryObj in serialPortCollection.Get())
                {
                    // DeviceID keeps the last matched device and is not cleared when nothing
                    // matches. The disconnect handler compares against it.
                    if (IsFTDISerialPort(queryObj["DeviceID"].ToString()))
                    {
                        this.DeviceID = queryObj["DeviceID"].ToString();
                        portName = queryObj["Caption"].ToString();

                        if (string.IsNullOrEmpty(portName))
                        {
                            break;   
                        }
                        // The caption is cut from its last "(COM" and the parentheses are removed,
                        // so "USB Serial Port (COM4)" becomes "COM4".
                        portName = portName.Substring(portName.LastIndexOf("(COM")).Replace("(", string.Empty).Replace(")", string.Empty);
                        break;
                    }
                }
            }
            catch (Exception)
            {
                
            }
            return portName;
        }

        /// <summary>
        /// Opens no port. It only ties the PrinterWatcher connect and disconnect events to this
        /// handler and asks the main window to refresh.
        /// </summary>
        public void FindPrinter()
        {
            // Each connect calls this again, so the handlers are taken off before they are added.
            PrinterWatcher.Instance.PrinterConnectedUpdate -= new PrinterWatcher.PrinterConnected(Instance_PrinterConnectedUpdate);
            PrinterWatcher.Instance.PrinterConnectedUpdate += new PrinterWatcher.PrinterConnected(Instance_PrinterConnectedUpdate);


            PrinterWatcher.Instance.PrinterDisconnectedUpdate -= new PrinterWatcher.PrinterDisconnected(Instance_PrinterDisconnectedUpdate);
            PrinterWatcher.Instance.PrinterDisconnectedUpdate += new PrinterWatcher.PrinterDisconnected(Instance_PrinterDisconnectedUpdate);
            Main.main.UpdateUI();
        }

        /// <summary>
        /// The sender is expected to be a string, because it is cast for logging. The subscriptions
        /// are renewed only when no port exists or the existing one is closed.
        /// </summary>
        void Instance_PrinterConnectedUpdate(object sender, EventArgs e)
        {
            Debug.WriteLine((string)sender);
            
            if (serialPort != null)
            {
                 if (!serialPort.IsOpen)
                 {
                     FindPrinter();  
                 }
            }else
            {
                FindPrinter();
            }
            
        }

        /// <summary>
        /// Acts only when the removed device's ID equals the one FindPort last stored. The port is
        /// closed and disposed, but the field still holds the object. Clearing printerInfo makes
        /// TransferAndPrint refuse until a new PRINTINFO reply arrives.
        /// </summary>
        void Instance_PrinterDisconnectedUpdate(object sender, EventArgs e)
        {
            Debug.WriteLine((string)sender);

            if ((string)sender == Instance.DeviceID )
            {
                Debug.WriteLine("Printer has been disconneted");
                try
                {
                    if (serialPort != null)
                    {
                        serialPort.Close();
                        serialPort.Dispose();
                    }

                    printerInfo = null;
                    Main.main.UpdateUI();
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(string.Format("Exception on printer disconnect. Message: {0}, StackTrace: {1}", ex.Message, ex.StackTrace));    
                }
            }
        
        }

        /// <summary>
        /// The match is case-insensitive and unanchored, so text may come before "FTDIBUS". Each
        /// [\S] takes exactly one non-whitespace separator, such as a backslash or a plus sign,
        /// between FTDIBUS, VID_0403 and PID_6001. Anything may follow. The Regex is built again on
        /// every call.
        /// </summary>
        private bool IsFTDISerialPort(string deviceID)
        {
            string pattern = string.Format(@"FTDIBUS[\S]VID_{0}[\S]PID_{1}.*", "0403", "6001");
            Regex regexFTDI = new Regex(pattern, RegexOptions.IgnoreCase);
            if (regexFTDI.Match(deviceID).Success)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses 8 data bits, no parity and one stop bit. Only an already-open port is closed first,
        /// and a closed one is simply replaced. The handlers are attached before Open so that no
        /// early data is missed. Returns true only if the port reports open. Any exception is
        /// logged, and the method returns false.
        /// </summary>
        public bool OpenPort(string port, int baudRate)
        {
            try
            {
                if (this.serialPort != null && this.serialPort.IsOpen)
                {
                    Debug.WriteLine("Port is already open.");
                    this.serialPort.Close();
                    this.serialPort.Dispose();
                    this.serialPort = null;
                }

               this.serialPort = new SerialPort(port, baudRate, Parity.None, 8, StopBits.One);

               this.serialPort.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);
               this.serialPort.ErrorReceived += new SerialErrorReceivedEventHandler(serialPort_ErrorReceived);

               this.serialPort.Open();

               if (this.serialPort.IsOpen)
               {
                   if (Configuration.IsMono)
                   {
                       // The thread gets this exact port object, so it stops once the SerialPort
                       // property no longer returns that same instance, whether because the port
                       // was closed or replaced.
                       new Thread(ReadLoop) { IsBackground = true }.Start(this.serialPort);
                   }
                   return true;
               }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(string.Format("Failed to open Port. Message: {0}, StackTrace: {1}", ex.Message, ex.StackTrace));
            }

            return false;
        }

        /// <summary>
        /// Mono's SerialPort never raises DataReceived, so this loop hands what arrives to its
        /// handler while the port stays open.
        /// </summary>
        private void ReadLoop(object port)
        {
            try
            {
                // This is a reference comparison. SerialPort returns null for a closed port, so
                // closing the port also ends the loop.
                while (this.SerialPort == port)
                {
                    if (this.SerialPort.BytesToRead > 0)
                    {
                        // The handler is called with null event args. It reads from the field
                        // rather than from the argument, and it passes the null on to
                        // OnDataReceived subscribers.
                        serialPort_DataReceived(port, null);
                    }
                    else
                    {
                        Thread.Sleep(20);
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(string.Format("Read loop ended. Message: {0}", ex.Message));
            }
        }

        void serialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            
        }

        /// <summary>
        /// Only when a port exists is the timer stopped and the singleton dropped. Without a port,
        /// the instance and its timer keep running, and only the watcher is stopped. All exceptions
        /// are ignored.
        /// </summary>
        public void Close()
        {
            try
            {
                if (this.serialPort != null)
                {
                    this.serialPort.Close();
                    this.serialPort = null;
                    // Clearing the singleton lets the next Instance access build a fresh handler
                    // with a new timer, so the old timer is stopped here.
                    this.timer.Stop();
                    SerialPortHandler._Instance = null;
                }
                PrinterWatcher.Instance.Stop();
            }
            catch
            {

            }
        }

        /// <summary>
        /// The lock makes every caller take its turn: timer ticks, receive handling and UI calls.
        /// The pause happens inside the lock, so callers also wait through each other's pauses.
        /// Outside a transfer, the pause is WRITE_DELAY (100 ms). During a transfer it is 30 ms, or
        /// 100 ms when the firmware flag is also set. A null port makes the IsOpen check throw,
        /// which the catch logs, so nothing is sent.
        /// </summary>
        public void Write(string line)
        {
            lock (syncWriteLock)
            {
                try
                {
                    Debug.WriteLine(line);
                    if (this.serialPort.IsOpen)
                    {
                        if (!isTransferAndPrint)
                        {
                            Thread.Sleep(WRITE_DELAY);
                        }
                        else if (this.isCBFirmwareUpdate)
                        {
                            Thread.Sleep(100);
                        }
                        else
                        {
                            Thread.Sleep(30);
                        }
                        // No terminator is added, so each command must already end with its own
                        // ";".
                        this.serialPort.Write(line);
                    }
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(string.Format("Error while writing to serial port. Message: {0}, StackTrace: {1}", ex.Message, ex.StackTrace));    
                }
            }
        }

        public event DataReceived OnDataReceived;
        public event PrintStatus OnPrintStatus;
        public event FirmwareUpdateStatus OnFirmwareUpdateStatus;
        /// <summary>
        /// OnDataReceived subscribers get the receive buffer as the sender rather than this
        /// handler.
        /// </summary>
        public delegate void DataReceived(object sender, SerialDataReceivedEventArgs e);
        public delegate void PrintStatus(object sender, PrintStatusEventArgs e);
        public delegate void FirmwareUpdateStatus(object sender, FirmwareStatusEventArgs e);

        /// <summary>
        /// Sleeps READ_DELAY first so that more of a reply can arrive, then appends every waiting
        /// byte to the shared line buffer. Each pattern is then tested against the whole buffer in
        /// this fixed order, so one call can fire several branches. Only the DATA|OK and UPDATEDATA
        /// branches return early. hasResponse marks that a transfer-flow reply was acted on, and
        /// that decides at the end whether the buffer is cleared.
        /// </summary>
        private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // The six groups, in order, fill SerialNumber, PrinterName, Manufacturer, Type,
            // ControlBoardVersion and PowerBoardVersion below.
            string list_PRINT = "RET:SERIALNUMBER\\|(.*);RET:NAME\\|(.*);RET:MANUFACTURER\\|(.*);RET:TYPE\\|(.*);RET:FWCV\\|(.*);RET:FWPV\\|(.*);END:PRINTINFO;";
            string CART_IN_U = "STS:INFO\\|CARTRIGE_UP\\|1;";
            // As in CART_IN_U, the pipes are escaped so that they match literally.
            string CART_IN_D = "STS:INFO\\|CARTRIGE_DOWN\\|1;";

            string cart_none = "RET:CRT_1_EMPTY;";

            // The seven groups are id, brand, material, color name, remaining quantity, maximum
            // quantity and maximum weight. The last three take digits only.
            string get_cart_info = "RET:CRT_1_ID\\|(.*);RET:CRT_1_BRAND\\|(.*);RET:CRT_1_TYPE\\|(.*);RET:CRT_1_COLOR\\|(.*);RET:CRT_1_QUANTITY\\|(\\d*);RET:CRT_1_QUANTITYMAX\\|(\\d*);RET:CRT_1_WEIGHTMAX\\|(\\d*);";
            string cart_none2 = "RET:CRT_1_EMPTY;RET:CRT_2_EMPTY;";

            string print_idle = "RET:STATEIDLE;";
            string mount_done = "RET:MOUNTSD\\|OK;";
            string mount_fail = "RET:MOUNTSD\\|FAIL;";
            string free_sd_space = "RET:SDSPACE\\|(\\d*)";
            string mkd_done = "RET:MKD\\|OK;";

            string write_done = "RET:DATA\\|OK;";
            string end_write = "RET:ENDWRITE\\|OK;";

            string print_file_start = "RET:STARTPRINTFILE\\|OK;";
            string print_file_fail = "RET:STARTPRINTFILE\\|DOOR;";
            string print_state_init = "RET:STATEINITPRINT;";
            string print_start = "STS:PRINT\\|START;";
            string print_progress = "RET:STATEPRINT\\|(\\d*),(\\d*);";
            string print_done = "STS:PRINT\\|DONE;";
            string print_pause = "RET:STATEPAUSE;";

            string update_copy_done = "RET:UPDATECOPY\\|OK;";
            // The printer echoes back the checksum of the chunk it received as decimal digits
            // after a literal asterisk. That text is compared, as a string, with the value
            // calculateCRC produced.
            string update_data = "RET:CHECK\\|\\*(\\d*);END:UPDATEDATA;";
            string update_fail = "RET:UPDATE\\|FAIL;";
            string update_check_fail = "RET:CHECK\\|FAIL;";

            bool hasResponse = false;
            bool getCartInfo = false;

            Regex regEx = null;

            // READ_DELAY is 500 ms while idle. The first FIL:DATA or FIL:UPDATEDATA chunk sets it
            // to 20 ms, and it goes back to 500 ms once the file end is reached.
            Thread.Sleep(READ_DELAY);

            try
            {
                // Each pass sizes the array to the bytes waiting at that moment and decodes them
                // as UTF-8 onto the end of the buffer.
                while (this.serialPort.BytesToRead > 0)
                {
                    byte[] data = new byte[this.serialPort.BytesToRead];
                    Instance.SerialPort.Read(data, 0, data.Length);

                    this.line += Encoding.UTF8.GetString(data, 0, data.Length);
                }

                Debug.WriteLine(this.line);

                // A chunk was accepted, so the next 300 bytes are sent. The stream's own position
                // carries on from the previous read, and readOffset only counts bytes for
                // progress. The timer is stopped so that poll commands cannot be written between
                // chunks.
                regEx = new Regex(write_done, RegexOptions.IgnoreCase);
                if (regEx.IsMatch(this.line))
                {
                    if (this.isTransferAndPrint)
                    {
                        // A closed FileStream reports CanRead as false. After the final read has
                        // closed the stream, a further DATA|OK sends nothing.
                        if (this.fs.CanRead)
                        {
                            timer.Stop();
                            byte[] buffer = new byte[this.readCount];
                            int readLength = this.fs.Read(buffer, 0, this.readCount);

                            if (readLength <= 0)
                            {
                               READ_DELAY = 500;

                                this.fs.Close();
                                this.fs.Dispose();

                                // The same name plus extension is used in FIL:MKD and
                                // SET:STARTPRINTFILE, so all three commands refer to one file on
                                // the card.
                                Write(string.Format("FIL:ENDWRITE|{0};", printFileName + Configuration.GCODEFileExtension));
                                timer.Start();
                            }
                            else
                            {
                                Write(string.Format("FIL:DATA|{0};", Encoding.UTF8.GetString(buffer, 0, readLength)));

                                this.readOffset += readLength;

                                if (OnPrintStatus != null)
                                {
                                    // For example, 900 bytes sent of a 1200-byte file gives 0.75 *
                                    // 100, which is 75.
                                    int percentComplete = (int)(((float)this.readOffset / this.fs.Length) * 100);
                                    OnPrintStatus(null, new PrintStatusEventArgs(PrinterStatusType.TransferProgress, percentComplete.ToString()));
                                }

                                   this.line = string.Empty;
                                    timer.Start();
                                  // The buffer is cleared and the method returns here, so no later
                                  // pattern runs and OnDataReceived is not raised for this reply.
                                  return; 
                            }
                        }
                    }
                }

                // The printer confirmed that the file was closed on its card, so printing of that
                // file is requested.
                regEx = new Regex(end_write, RegexOptions.IgnoreCase);
                if (regEx.IsMatch(this.line))
                {
                    if (isTransferAndPrint)
                    {
                        this.Write(string.Format("SET:STARTPRINTFILE|{0};", printFileName + Configuration.GCODEFileExtension));
                        hasResponse = true;

                    }
                }

                regEx = new Regex(print_file_start, RegexOptions.IgnoreCase);
                if (regEx.IsMatch(this.line))
                {
                    if (isTransferAndPrint)
                    {
                        // Unlike the other branches, this call and the InitPrint, PrintStarted,
                        // PrintingProgress, PrintCompleted and PrintPaused ones below do not check
                        // OnPrintStatus for null. A missing subscriber throws here, and the outer
                        // catch only logs it.
                        this.OnPrintStatus(null, new PrintStatusEventArgs(PrinterStatusType.InitFile, null));
                        this.Write("GET:PRINTSTATE;");
                        hasResponse = true;
                    }
                }

                // A DOOR answer to the start request ends the flow. isTransferAndPrint becomes
                // false, so later print replies are ignored.
                regEx = new Regex(print_file_fail, RegexOptions.IgnoreCase);
                if (regEx.IsMatch(this.line))
                {
                    if (isTransferAndPrint)
                    {
                        if (this.OnPrintStatus != null)
                        {
                            this.OnPrintStatus(null, new PrintStatusEventArgs(PrinterStatusType.DoorOpen, null));    
                        }
                        this.isTransferAndPrint = false;
                        hasResponse = true;
                    }
                }

                // While the printer prepares, each state reply triggers another GET:PRINTSTATE.
                // This keeps the printer polled from the receive side, independent of the timer.
                regEx = new Regex(print_state_init, RegexOptions.IgnoreCase);
                if (regEx.IsMatch(this.line))
                {
                    if (isTransferAndPrint)
                    {
                        this.OnPrintStatus(null, new PrintStatusEventArgs(PrinterStatusType.InitPrint, null));
                        this.Write("GET:PRINTSTATE;");
                        hasResponse = true;
                    }
                }

                regEx = new Regex(print_start, RegexOptions.IgnoreCase);
                if (regEx.IsMatch(this.line))
                {
                    if (isTransferAndPrint)
                    {
                        this.OnPrintStatus(null, new PrintStatusEventArgs(PrinterStatusType.PrintStarted, null));
                        this.Write("GET:PRINTSTATE;");
                        hasResponse = true;
                    }
                }

                // For example, "RET:STATEPRINT|150,600;" gives 150 / 600 * 100, which is 25. An
                // empty digit group makes float.Parse throw, and that match is skipped silently.
                regEx = new Regex(print_progress, RegexOptions.IgnoreCase);
                if (regEx.IsMatch(this.line))
                {
                    if (isTransferAndPrint)
                    {
                        foreach (Match m in regEx.Matches(this.line))
                        {
                            try
                            {
                                int percentComplete = (int)((float.Parse(m.Groups[1].Value) / float.Parse(m.Groups[2].Value)) * 100);

                                this.OnPrintStatus(null, new PrintStatusEventArgs(PrinterStatusType.PrintingProgress, percentComplete.ToString()));
                            }
                            catch
                            {
                                
                            }
                            
                        }
                        // The state is asked for again after every progress reply. Only DONE,
                        // PAUSE, DOOR or a stop ends this loop, because none of those branches
                        // sends a new request.
                        this.Write("GET:PRINTSTATE;");
                        hasResponse = true;
                    }
                }

                // The flow is reset before subscribers are told, so a handler that starts a new
                // print sees clean state. The stream field is dropped without a Close call here.
                regEx = new Regex(print_done, RegexOptions.IgnoreCase);
                if (regEx.IsMatch(this.line))
                {
                    if (isTransferAndPrint)
                    {
                        this.isTransferAndPrint = false;
                        this.printFileName = string.Empty;
                        this.fs = null;
                        this.OnPrintStatus(null, new PrintStatusEventArgs(PrinterStatusType.PrintCompleted, null));
                    }
                }

                regEx = new Regex(print_pause, RegexOptions.IgnoreCase);
                if (regEx.IsMatch(this.line))
                {
                    if (isTransferAndPrint)
                    {
                        this.OnPrintStatus(null, new PrintStatusEventArgs(PrinterStatusType.PrintPaused, null));
                    }
                }

                // An idle printer is the starting signal for both flows. When both flags are set,
                // the transfer flow takes it.
                regEx = new Regex(print_idle, RegexOptions.IgnoreCase);
                if (regEx.IsMatch(this.line))
                {
                    if (this.isTransferAndPrint)
                    {
                        this.Write("FIL:MOUNTSD|TRUE;");
                        hasResponse = true;
                    }
                    else if (this.isCBFirmwareUpdate)
                    {
                        this.Write("SET:UPDATECOPY|START;");
                        hasResponse = true;
                    }
                }

                // An UPDATE|FAIL or CHECK|FAIL reply ends the update through StopCBFirmwareUpdate,
                // without a restart command, and reports UpdateAborted.
                regEx = new Regex(update_fail, RegexOptions.IgnoreCase);
                if (regEx.IsMatch(this.line))
                {
                    if (this.isCBFirmwareUpdate)
                    {
                        this.StopCBFirmwareUpdate();
                        this.OnFirmwareUpdateStatus(null, new FirmwareStatusEventArgs(FirmwareUpdateStatusType.UpdateAborted, null));
                    }
                }
                regEx = new Regex(update_check_fail, RegexOptions.IgnoreCase);
                if (regEx.IsMatch(this.line))
                {
                    if (this.isCBFirmwareUpdate)
                    {
                        this.StopCBFirmwareUpdate();
                        this.OnFirmwareUpdateStatus(null, new FirmwareStatusEventArgs(FirmwareUpdateStatusType.UpdateAborted, null));
                    }
                }
                // When the echoed checksum equals the one for the last chunk, the next chunk is
                // sent. On a mismatch nothing is sent, and the flow waits, with the timer running
                // again, for another reply.
                regEx = new Regex(update_data, RegexOptions.IgnoreCase);
                if (regEx.IsMatch(this.line))
                {
                    if (this.isCBFirmwareUpdate)
                    {
                        timer.Stop();
                        foreach (Match m in regEx.Matches(this.line))
                        {
                            if (m.Groups[1].Value == this.crc)
                            {
                                // readCount sets the chunk size, so a 700-byte file goes out as
                                // 300, 300 and 100 bytes. Only the bytes actually read are copied,
                                // checksummed and base64-encoded.
                                byte[] data = new byte[this.readCount];
                                int readLength = this.fs.Read(data, 0, this.readCount);
                                if (readLength <= 0)
                                {
                                    READ_DELAY = 500;
                                    this.fs.Close();
                                    this.fs.Dispose();

                                    Write(string.Format("SET:UPDATECOPY|DONE;"));

                                    Thread.Sleep(200);

                                    Write(string.Format("SET:UPDATE|RUN;"));

                                    // Waits 1, 2 and then 3 seconds, up to 6 seconds in all. After
                                    // each step it stops early if StopCBFirmwareUpdate has cleared
                                    // the flag elsewhere, and in that case UpdateCompleted is not
                                    // raised.
                                    for (int i = 1; i < 4; i++)
                                    {
                                        Thread.Sleep(1000 * i);
                                        if (!isCBFirmwareUpdate)
                                        {
                                            break;
                                        }
                                    }

                                    if (isCBFirmwareUpdate)
                                    {
                                        this.OnFirmwareUpdateStatus(null, new FirmwareStatusEventArgs(FirmwareUpdateStatusType.UpdateCompleted, null));
                                    }

                                    // This runs whether or not completion was reported, so the
                                    // timer is restarted and the stream state is cleared in both
                                    // cases.
                                    this.StopCBFirmwareUpdate();

                                }
                                else
                                {
                                    byte[] buffer = new byte[readLength];
                                    Array.Copy(data, buffer, readLength);

                                    this.crc = calculateCRC(buffer);

                                    Write(string.Format("FIL:UPDATEDATA|{0};", Convert.ToBase64String(buffer)));

                                    this.readOffset += readLength;

                                    if (this.OnFirmwareUpdateStatus != null)
                                    {
                                        int percentComplete = (int)(((float)this.readOffset / this.fs.Length) * 100);
                                        this.OnFirmwareUpdateStatus(null, new FirmwareStatusEventArgs(FirmwareUpdateStatusType.UpdateProgress, percentComplete.ToString()));
                                    }
                                }
                            }
                        }
                        timer.Start();
                        return;
                    }
                }

                // The printer is ready for firmware data. The file is opened here, and its first
                // chunk starts the checksum exchange. readOffset is 0 from UpdateCBFirmware, so
                // the read fills the array from its start. An empty file aborts the update.
                regEx = new Regex(update_copy_done, RegexOptions.IgnoreCase);
                if (regEx.IsMatch(this.line))
                {
                    if (isCBFirmwareUpdate)
                    {
                        byte[] data = new byte[this.readCount];

                        this.fs = new FileStream(this.updateFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                        int readLength = this.fs.Read(data, this.readOffset, this.readCount);
                        if (readLength <= 0)
                        {
                            READ_DELAY = 500;
                            this.fs.Close();
                            this.fs.Dispose();
                            this.StopCBFirmwareUpdate();

                            this.OnFirmwareUpdateStatus(null, new FirmwareStatusEventArgs(FirmwareUpdateStatusType.UpdateAborted, null));
                        }
                        else
                        {
                            READ_DELAY = 20;
                            byte[] buffer = new byte[readLength];
                            Array.Copy(data, buffer, readLength);

                            this.crc = calculateCRC(buffer);

                            Write(string.Format("FIL:UPDATEDATA|{0};", Convert.ToBase64String(buffer)));
                            this.readOffset += readLength;

                            if (this.OnFirmwareUpdateStatus != null)
                            {
                                int percentComplete = (int)(((float)this.readOffset / this.fs.Length) * 100);
                                this.OnFirmwareUpdateStatus(null, new FirmwareStatusEventArgs(FirmwareUpdateStatusType.UpdateProgress, percentComplete.ToString()));
                            }
                        }
                    }
                }

                // The card is mounted, so the printer is asked for its free space, which is
                // checked against the file size next.
                regEx = new Regex(mount_done, RegexOptions.IgnoreCase);
                if (regEx.IsMatch(this.line))
                {
                    if (isTransferAndPrint)
                    {
                        this.Write("GET:SDSPACE;");
                        hasResponse = true;
                    }
                }
                // This branch does not set hasResponse. Because isTransferAndPrint is false from
                // here on, the buffer is still cleared at the end.
                regEx = new Regex(mount_fail, RegexOptions.IgnoreCase);
                if (regEx.IsMatch(this.line))
                {
                    if (isTransferAndPrint)
                    {
                        if (this.OnPrintStatus != null)
                        {
                            this.OnPrintStatus(null, new PrintStatusEventArgs(PrinterStatusType.NoSD, null));
                        }
                        this.isTransferAndPrint = false;

                    }
                }

                regEx = new Regex(free_sd_space, RegexOptions.IgnoreCase);
                if (regEx.IsMatch(this.line))
                {
                    if (isTransferAndPrint)
                    {
                        try
                        {
                            foreach (Match m in regEx.Matches(this.line))
                            {
                                // A FileStream is opened for every match to measure the file, and
                                // closed again. The file size is compared with the reported free SD
                                // space, in the same units as FileStream.Length. A parse failure is
                                // also reported as NoSpace.
                                this.fs = new FileStream(this.TnPFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                                if (this.fs.Length <= Convert.ToInt64(m.Groups[1].Value))
                                {
                                    Write(string.Format("FIL:MKD|{0};", this.printFileName + Configuration.GCODEFileExtension));
                                }
                                else
                                {
                                    this.isTransferAndPrint = false;
                                    if (this.OnPrintStatus != null)
                                    {
                                        this.OnPrintStatus(null, new PrintStatusEventArgs(PrinterStatusType.NoSpace, null));
                                    }
                                }
                                // The stream is closed but stays in the field. The MKD|OK branch
                                // opens the file again for the transfer.
                                this.fs.Close();
                            }
                        }
                        catch
                        {
                            this.isTransferAndPrint = false;
                            if (this.OnPrintStatus != null)
                            {
                                this.OnPrintStatus(null, new PrintStatusEventArgs(PrinterStatusType.NoSpace, null));
                            }
                        }
                           
                        // This is set even when the space check fails or throws, so the buffer is
                        // cleared either way.
                        hasResponse = true;
                    }


                }

                // Unlike the other patterns, this one is built without IgnoreCase, so the reply
                // must match its case exactly.
                regEx = new Regex(mkd_done);
                if (regEx.IsMatch(this.line))
                {
                    if (this.isTransferAndPrint)
                    {

                        byte[] data = new byte[this.readCount];

                        // The file is opened fresh, and its first chunk is sent straight away.
                        // Each later chunk waits for RET:DATA|OK. With an empty file, the stream
                        // is closed and no further command is sent.
                        this.fs = new FileStream(this.TnPFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                        int readLength = this.fs.Read(data, this.readOffset, this.readCount);
                        if (readLength <= 0)
                        {
                            READ_DELAY = 500;
                            this.fs.Close();
                            this.fs.Dispose();
                        }
                        else
                        {
                            READ_DELAY = 20;
                            Write(string.Format("FIL:DATA|{0};", Encoding.UTF8.GetString(data, 0, readLength)));
                            this.readOffset += readLength;

                            if (this.OnPrintStatus != null)
                            {
                                int percentComplete = (int)(((float)this.readOffset / this.fs.Length) * 100);
                                this.OnPrintStatus(null, new PrintStatusEventArgs(PrinterStatusType.TransferProgress, percentComplete.ToString()));
                            }
                        }

                        hasResponse = true;
                    }
                }

                // A full info block proves the printer answers, so retry goes back to 0.
                // printerInfo is replaced by the last match found in the buffer.
                regEx = new Regex(list_PRINT, RegexOptions.IgnoreCase);
                if (regEx.IsMatch(this.line))
                {
                    this.retry = 0;
                    foreach (Match m in regEx.Matches(this.line))
                    {
                        this.printerInfo = new PrinterInfo()
                        {
                            SerialNumber = m.Groups[1].Value,
                            PrinterName = m.Groups[2].Value,
                            Manufacturer = m.Groups[3].Value,
                            Type = m.Groups[4].Value,
                            ControlBoardVersion = m.Groups[5].Value,
                            PowerBoardVersion = m.Groups[6].Value
                        };

                        Main.main.UpdateUI();
                    }
                }
                // A cartridge-moved status only marks that the cartridge details must be fetched
                // again. The request is sent once at the end, even if several triggers fire.
                regEx = new Regex(CART_IN_U, RegexOptions.IgnoreCase);
                if (regEx.IsMatch(this.line))
                {
                    getCartInfo = true;
                }
                regEx = new Regex(CART_IN_D, RegexOptions.IgnoreCase);
                if (regEx.IsMatch(this.line))
                {
                    getCartInfo = true;
                }
                // This pattern is also contained in the both-empty reply, so that reply fires this
                // branch as well as the next one.
                regEx = new Regex(cart_none, RegexOptions.IgnoreCase);
                if (regEx.IsMatch(this.line))
                {
                    Main.main.filamentWindow.cartridgeInfo.IsConnected = false;
                }
                // Only the two-slot empty reply resets retry. A reply with just the first slot
                // empty does not.
                regEx = new Regex(cart_none2, RegexOptions.IgnoreCase);
                if (regEx.IsMatch(this.line))
                {
                    this.retry = 0;
                }
                regEx = new Regex(get_cart_info, RegexOptions.IgnoreCase);
                if (regEx.IsMatch(this.line))
                {
                    this.retry = 0;
                    foreach (Match m in regEx.Matches(this.line))
                    {
                        // All seven fields must be present before any is stored. Otherwise the
                        // cartridge information is requested again. A number too large for Int32
                        // makes Convert.ToInt32 throw, and the outer catch handles it.
                        if (!string.IsNullOrEmpty(m.Groups[1].Value) && !string.IsNullOrEmpty(m.Groups[2].Value) && !string.IsNullOrEmpty(m.Groups[3].Value) && !string.IsNullOrEmpty(m.Groups[4].Value) && !string.IsNullOrEmpty(m.Groups[5].Value) && !string.IsNullOrEmpty(m.Groups[6].Value) && !string.IsNullOrEmpty(m.Groups[7].Value))
                        {
                            Main.main.filamentWindow.cartridgeInfo.FilamentBrand = m.Groups[2].Value;
                            Main.main.filamentWindow.cartridgeInfo.FilamentMaterial = m.Groups[3].Value;

                            Main.main.filamentWindow.cartridgeInfo.FilamentColorName = m.Groups[4].Value;

                            Main.main.filamentWindow.cartridgeInfo.FilamentRemainingQuantity = Convert.ToInt32(m.Groups[5].Value);
                            Main.main.filamentWindow.cartridgeInfo.FilamentTotalQuantity = Convert.ToInt32(m.Groups[6].Value);
                            Main.main.filamentWindow.cartridgeInfo.FilamentTotalWeight = Convert.ToInt32(m.Groups[7].Value);

                            // The match on the color name is case-sensitive. Any name not listed,
                            // including a different casing, is shown as white.
                            switch (m.Groups[4].Value)
                            {
                                case "Pink":
                                    Main.main.filamentWindow.cartridgeInfo.FilamentColor = ColorTranslator.FromHtml("#c6007e"); 
                                    break;
                                case "Lime":
                                    Main.main.filamentWindow.cartridgeInfo.FilamentColor = ColorTranslator.FromHtml("#dbe442"); 
                                    break;
                                case "Blue":
                                    Main.main.filamentWindow.cartridgeInfo.FilamentColor = ColorTranslator.FromHtml("#0077c8");
                                    break;
                                case "Green":
                                    Main.main.filamentWindow.cartridgeInfo.FilamentColor = ColorTranslator.FromHtml("#64a70b");
                                    break;
                                case "Orange":
                                    Main.main.filamentWindow.cartridgeInfo.FilamentColor = ColorTranslator.FromHtml("#de7c00");
                                    break;
                                case "Yellow":
                                    Main.main.filamentWindow.cartridgeInfo.FilamentColor = ColorTranslator.FromHtml("#ffc72c");
                                    break;
                                case "Silver":
                                    Main.main.filamentWindow.cartridgeInfo.FilamentColor = Color.Silver;
                                    break;
                                case "White":
                                    Main.main.filamentWindow.cartridgeInfo.FilamentColor = Color.White;
                                    break;
                                case "Black":
                                    Main.main.filamentWindow.cartridgeInfo.FilamentColor = Color.Black;
                                    break;
                                case "Wood":
                                    Main.main.filamentWindow.cartridgeInfo.FilamentColor = Color.BurlyWood;
                                    break;
                                default:
                                    Main.main.filamentWindow.cartridgeInfo.FilamentColor = Color.White;
                                    break;

                            }

                            Main.main.filamentWindow.cartridgeInfo.IsConnected = true;

                        }
                        else
                        {
                            getCartInfo = true;
                        }
                    }
                }
                if (getCartInfo)
                {
                    this.Write("GET:CARTRIGEINFO;");
                }
            }

            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }

            // Outside a transfer, the buffer is always cleared. During a transfer it is kept until
            // a transfer reply is acted on, so a reply split across several reads is gathered
            // first. For example, "RET:MOUNT" followed by "SD|OK;" matches on the second call.
            if ((this.isTransferAndPrint && hasResponse) || !this.isTransferAndPrint)
            {
                this.line = string.Empty;
            }

            // The sender is the buffer after the clearing step, so it is usually empty. It still
            // holds text only while a transfer is waiting for the rest of a reply.
            if (OnDataReceived != null)
            {
                OnDataReceived(this.line, e);
            }
        }


        /// <summary>
        /// XORs every byte and returns the result as a decimal string. For example, {0x01, 0x03}
        /// gives 2, so "2", and an empty array gives "0". The mask keeps the value in 0..255, a
        /// range that an XOR of bytes already stays within.
        /// </summary>
        public static string calculateCRC(byte[] _arr)
        {
            int sum = 0;

            for (int i = 0; i < _arr.Length; i++)
            {
                sum ^= _arr[i];
            }

            sum &= 0xff;


            //CONVERT FINAL VALUE TO STINRG
            return sum.ToString();
        }


        #region Public Classes

        /// <summary>
        /// Value holds a whole-number percent as text for progress types and is null for the other
        /// types raised here.
        /// </summary>
        public class PrintStatusEventArgs : EventArgs
        {
            private PrinterStatusType statusType;
            private string statusValue;

            public PrintStatusEventArgs(PrinterStatusType StatusType, string Value)
            {
                this.statusType = StatusType;
                this.statusValue = Value;
            }

            public PrinterStatusType Type
            {
                get
                {
                    return this.statusType;
                }
            }

            public string Value
            {
                get
                {
                    return this.statusValue;
                }
            }
        }

        /// <summary>
        /// Value carries the upload percent for UpdateProgress and is null for completion and
        /// abort.
        /// </summary>
        public class FirmwareStatusEventArgs : EventArgs
        {
            private FirmwareUpdateStatusType statusType;
            private string statusValue;

            public FirmwareStatusEventArgs(FirmwareUpdateStatusType StatusType, string Value)
            {
                this.statusType = StatusType;
                this.statusValue = Value;
            }

            public FirmwareUpdateStatusType Type
            {
                get
                {
                    return this.statusType;
                }
            }


            public string Value
            {
                get
                {
                    return this.statusValue;
                }
            }
        }

        public enum PrinterStatusType
        {
            PrinterNotConnected,
            DoorOpen,
            PrinterIDLE,
            InitFile,
            InitPrint,
            PrinterPrinting,
            PrintingProgress,
            TransferProgress,
            PrintStarted,
            PrintCompleted,
            PrintPaused,
            PrintCancelled,
            NoSpace,
            NoSD
        }

        public enum FirmwareUpdateStatusType
        {
            UpdateProgress,
            UpdateCompleted,
            UpdateAborted,
            PrinterPrinting
        }

        #endregion
        /// <summary>
        /// padlock makes sure that only one handler is created, even with concurrent first calls.
        /// After Close drops the instance, the next access builds a new handler with its own timer.
        /// </summary>
        public static SerialPortHandler Instance
        {
            get
            {
                lock (padlock)
                {
                    if (_Instance == null)
                    {
                        _Instance = new SerialPortHandler();
                    }
                    return _Instance;
                }
            }
        }

        public bool IsPrinterConnected { get; set; }

        public bool IsOpen
        {
            get
            {
                return (this.serialPort != null) && this.serialPort.IsOpen;
            }
        }

        /// <summary>
        /// Returns null when the port is missing or closed. ReadLoop depends on this to stop.
        /// </summary>
        public SerialPort SerialPort
        {
            get
            {
                if ((this.serialPort != null) && this.serialPort.IsOpen)
                {
                    return this.serialPort;
                }
                return null;
            }
        }

        /// <summary>
        /// Set by FindPort when a device matches. The disconnect handler compares the removed
        /// device against it.
        /// </summary>
        public string DeviceID = string.Empty;
        /// <summary>
        /// One stream field serves both flows: the G-code file during a transfer and the firmware
        /// file during an update.
        /// </summary>
        private System.IO.FileStream fs;
        /// <summary>
        /// The checksum of the last firmware chunk sent. It is compared with the value the printer
        /// echoes back.
        /// </summary>
        private string crc = string.Empty;
        /// <summary>
        /// The chunk size in bytes, used for both the G-code and the firmware upload.
        /// </summary>
        private int readCount = 300;
        /// <summary>
        /// The bytes sent so far, which are used only to compute progress percentages.
        /// </summary>
        private int readOffset;
        private int retry;
        /// <summary>
        /// The wait before the buffer is read: 20 ms while chunks stream and 500 ms otherwise.
        /// </summary>
        private int READ_DELAY = 500;
        private int WRITE_DELAY = 100;
        /// <summary>
        /// Null until a PRINTINFO reply arrives, and cleared again on disconnect or after
        /// unanswered polls. TransferAndPrint uses it as the sign that a printer is connected.
        /// </summary>
        public PrinterInfo printerInfo;
        private System.Timers.Timer timer;
        private static SerialPortHandler _Instance = null;
        /// <summary>
        /// syncLock guards only the timer ticks. syncWriteLock, on the next line, serializes every
        /// write to the port.
        /// </summary>
        private readonly object syncLock = new object();
        private readonly object syncWriteLock = new object();
        private SerialPort serialPort;
        private static readonly object padlock = new object();
        public string TnPFilePath;
        public string printFileName;
        public string updateFileName;
        public bool isCBFirmwareUpdate;
        public bool isTransferAndPrint;

        /// <summary>
        /// The receive buffer shared across calls. Replies that arrive in pieces are joined here
        /// before the patterns are matched.
        /// </summary>
        private string line = string.Empty;
    }
}
