using System.Threading;

namespace JalnoRio.MemoCamCE
{
    /// <summary>
    /// Watches the storage card on a background thread and tells the registered callbacks, on
    /// that thread, each time it comes or goes.
    /// </summary>
    class MCStorageDetector
    {
        #region Members

        /// <summary>
        /// Milliseconds between two checks of the card.
        /// </summary>
        const int checkInterval = 1000;

        private StorageChanges storageChanges;
        private ManualResetEvent stopEvent = new ManualResetEvent(false);
        private MCEventSourceFile eventSource = new MCEventSourceFile();
        private bool storageActive;

        #endregion


        #region Public Methods

        public void Register(StorageChanges callback)
        {
            storageChanges += callback;
        }

        /// <summary>
        /// Notes whether the card is there now and starts the checks.
        /// </summary>
        public void Start()
        {
            storageActive = DetectStorage();
            stopEvent.Reset();

            Thread detectorThread = new Thread(new ThreadStart(DetectLoop));
            // The thread never keeps the program alive
            detectorThread.IsBackground = true;
            detectorThread.Start();
        }

        /// <summary>
        /// Ends the checks without waiting on a callback that is still running.
        /// </summary>
        public void Stop()
        {
            stopEvent.Set();
        }

        #endregion


        #region Private Methods

        private bool DetectStorage()
        {
            string storage;
            return eventSource.DetectStorage(out storage);
        }

        private void DetectLoop()
        {
            while (!stopEvent.WaitOne(checkInterval))
            {
                bool active = DetectStorage();
                if (active == storageActive)
                    continue;

                storageActive = active;
                if (storageChanges != null && !stopEvent.WaitOne(0))
                    storageChanges(active);
            }
        }

        #endregion
    }
}
