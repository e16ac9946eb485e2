/*
 * Listens for UDP datagrams on one port, keeps the latest payload as raw bytes and as ASCII text,
 * and calls a caller-supplied callback after each datagram. The constructor binds the socket and
 * starts a background thread that loops on a blocking receive. The callback reads the new value
 * through the GameClock and GameClockBytes properties. After each datagram the appSettings section
 * is reloaded, so the LogGameClockTick flag can switch trace logging on or off while the program
 * runs. Dispose clears the loop flag, aborts the thread and closes the socket.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Text;
using NLog;
using System.Net.Sockets;
using System.Net;
using System.Threading;

namespace StatEntry_GameClock
{
    public class UDP : IDisposable
    {
        #region Fields

        private static Logger logger_ = LogManager.GetCurrentClassLogger();

        private UdpClient clientReceive_ = null;
        private IPEndPoint endPointReceive_ = null;
        private string gameClock_ = string.Empty;
        private byte[] gameClockBytes_ = new byte[0];
        private Thread threadReceive_ = null;
        private Action GameClockSetHandler_ = null;
        private bool shouldRun = true;

        #endregion Fields

        #region Constructors
        public UDP(int portReceive, Action gameClockSetHandler)
        {
            logger_.Debug(string.Format("Instantiating UDP - Port {0}", portReceive));

            clientReceive_ = new UdpClient();
            
            // ReuseAddress must be set before Bind to take effect; it lets other sockets bind the
            // same port.
            clientReceive_.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            // IPAddress.Any accepts datagrams that arrive on every local interface.
            endPointReceive_ = new IPEndPoint(IPAddress.Any, portReceive);
            clientReceive_.Client.Bind(endPointReceive_);
            
            this.GameClockSetHandler_ = gameClockSetHandler;

            try
            {
                logger_.Debug("Launching Receive Thread");
                threadReceive_ = new Thread(new ThreadStart(() => ReceiveThread()));
                // As a background thread it does not keep the process alive on exit.
                threadReceive_.IsBackground = true;
                threadReceive_.Start();
            }
            catch (Exception ex)
            {
                logger_.Error(ex);
                throw;
            }
        }
        #endregion Constructors
        #region Receive
        private void ReceiveThread()
        {
            while (shouldRun)
            {
                try
                {
                    // Receive blocks until a datagram arrives and replaces endPointReceive_ with
                    // the sender's endpoint.
                    gameClockBytes_ = clientReceive_.Receive(ref endPointReceive_);

                    // Each byte becomes one character, and bytes above 127 decode to '?'.
                    gameClock_ = Encoding.ASCII.GetString(gameClockBytes_, 0, gameClockBytes_.Length);
                    
                    // The handler runs on the receive thread after both fields hold this
                    // datagram's values.
                    this.GameClockSetHandler_();

                    ConfigurationManager.RefreshSection("appSettings");
                    // Boolean.Parse throws if the key is absent or not "true"/"false". The handler
                    // has already run by then, and the catch below logs the exception.
                    if (Boolean.Parse(ConfigurationManager.AppSettings["LogGameClockTick"])) logger_.Trace("Received GameClock: " + gameClock_);
                }
                catch (Exception ex)
                {
                    // Failures, including those thrown by the handler, are logged and the loop
                    // goes on receiving while shouldRun is true.
                    logger_.Error(ex);
                }
            }
        }
        #endregion

        #region Properties
        public string GameClock
        {
            get { return gameClock_; }
        }

        public byte[] GameClockBytes
        {
            get { return gameClockBytes_; }
        }
        #endregion

        #region IDisposable members
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The flag is cleared first so the loop does not start another receive. Abort then
                // interrupts a blocked Receive, and Close releases the port.
                shouldRun = false;
                threadReceive_.Abort();
                clientReceive_.Close();
            }
        }

        public void Dispose()
        {
            logger_.Debug("Explicit dispose called on UDP.");
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
