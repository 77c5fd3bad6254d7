using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;

namespace JalnoRio.MemoCamCE {
    /// <summary>
    /// Main form listing the recorded frames.
    /// </summary>
    public class Main : System.Windows.Forms.Form
    {
        /// <summary>
        /// Exported frames always overwrite this one file; it is appended to the application
        /// directory, which carries no trailing separator.
        /// </summary>
        private static readonly string exportFilePath = System.IO.Path.DirectorySeparatorChar + "out.jpg";

        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.ListView imagesView;
        private System.Windows.Forms.ColumnHeader columnImageName;
        private System.Windows.Forms.ColumnHeader columnImageSize;
        private System.Windows.Forms.ColumnHeader columnImageDate;
        private System.Windows.Forms.ColumnHeader columnSerialNumber;
        private System.Windows.Forms.ImageList mcImageList;
        private System.Windows.Forms.MenuItem menuItemTools;
        private System.Windows.Forms.MenuItem menuItemCheckImageIntegrity;
        private System.Windows.Forms.MenuItem menuView;
        private System.Windows.Forms.MenuItem menuItemExit;
        private System.Windows.Forms.MenuItem menuItemFilter;
        private System.Windows.Forms.MenuItem menuItemSep3;
        private System.Windows.Forms.MenuItem menuItemRefresh;
        private System.Windows.Forms.MenuItem menuItemRenameUnit;
        private System.Windows.Forms.MenuItem menuItemAbout;
        private System.Windows.Forms.MenuItem menuItemSep1;
        private System.Windows.Forms.MenuItem menuItemDelete;
        private System.Windows.Forms.MenuItem menuItemSep2;
        private System.Windows.Forms.MenuItem menuItemPlay;
        private System.Windows.Forms.MenuItem menuItemView;
        private System.Windows.Forms.MenuItem menuItemSep4;
        private System.Windows.Forms.MenuItem menuItemEventDetails;
        private System.Windows.Forms.MenuItem menuItemSep5;
        private System.Windows.Forms.MenuItem menuItemDetails;
        private System.Windows.Forms.MenuItem menuItemThumbnail;
        private System.Windows.Forms.ToolBar mainToolbar;
        private System.Windows.Forms.ToolBarButton toolBarButtonDetails;
        private System.Windows.Forms.ToolBarButton toolBarButtonThumbnails;
        private System.Windows.Forms.ToolBarButton toolBarButtonFilter;
        private System.Windows.Forms.StatusBar mainStatusBar;
        private System.Windows.Forms.ImageList thumbnailImages;
        private System.Windows.Forms.VScrollBar vScrollBar;
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        AppSettings appSettings;
    
        MCEvents mcEvents;

        MCPlayer mcPlayer;
        
        MCFilter mcFilter;

        MCStorageDetector mcStorageDetector = null;

        /// <summary>
        /// Index into mcListViewData of the first row shown; it is set from the scroll bar value,
        /// and UpdateScrollBar keeps its page inside the list.
        /// </summary>
        int topMostItem;
        
        /// <summary>
        /// Number of rows materialized per page; UpdateScrollBar resets it to at most 8 for
        /// thumbnails and 13 for details, never more than the item count.
        /// </summary>
        int maxNoOfVisibleItems = 8;

        

        /// <summary>
        /// Full filtered list of items; only a window of maxNoOfVisibleItems starting at
        /// topMostItem is ever placed in the ListView.
        /// </summary>
        List<System.Windows.Forms.ListViewItem> mcListViewData;
        

        public Main()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The list must exist before SetScrollBarPosition and LoadListData, and the detector
            // is started last so no storage callback can reach an unbuilt form.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            // Construct the appsettings object
            appSettings = new AppSettings();
            // Load the Application settings
            appSettings.Load();

            mcListViewData = new List<System.Windows.Forms.ListViewItem>();

            // Calculate and set the Scrollbar position
            SetScrollBarPosition();

            // Construct the events object
            mcEvents = new MCEvents();

            // Construct the player object
            mcPlayer = new MCPlayer(mcEvents);
            // Set the owner
            mcPlayer.Owner = this;

            // Construct the filter object
            mcFilter = new MCFilter();
            // Set filter Active state
            mcFilter.Active = appSettings["FilterActive", "0"] == "0" ? false : true;
            // Set the From state
            mcFilter.SetFilterFrom(appSettings["FilterFrom", ""]);
            // Set the To state
            mcFilter.SetFilterTo(appSettings["FilterTo", ""]);

            // Storage change notifications may arrive off the UI thread, so the callback marshals
            // through Invoke.
            mcStorageDetector = new MCStorageDetector();
            mcStorageDetector.Register(new StorageChanges(OnStorageChanges));

            // Load Events List
            LoadListData();

            // Set the view to Details
            DisplayDetails();

            // Start the detector
            mcStorageDetector.Start();

            System.Windows.Forms.Cursor.Current = Cursors.Default;

           
        }

        /// <summary>
        /// Invoke blocks the detector thread until the refresh finishes on the UI thread.
        /// </summary>
        private void OnStorageChanges(bool bActive)
        {
            imagesView.Invoke(new EventHandler(OnRefresh));
        }

        private void OnRefresh(object sender, EventArgs e)
        {
            DoDataRefresh();
        }

        private void DoDataRefresh() 
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            // Load Events List
            LoadListData();
            if (imagesView.View == View.Details)
                DisplayDetails();
            else
                DisplayThumbnail();
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }



        /*
            Iterate on activated events and build list info to be displayed.
            Note that filter flag is adhered to while building the list.
        */        
        bool BuildViewList()
        {
            // Rebuilt from scratch each time, so stale items from a removed card never survive.
            mcListViewData.Clear();

            // Build list to be displayed

            ListViewItem li;
            // One-based running count of events in sorted order; stored minus one so EventIndex is
            // the position after sorting, not ev.Index.
            int number = 0;
            foreach (MCEvent ev in mcEvents)
            {
                number ++;
                foreach (MCFrame fr in ev)
                {
                   
                    // Check for filter 
                    if (mcFilter.Active && 
                        ((fr.StartTime < mcFilter.FilterFrom)|| 
                        (fr.StartTime > mcFilter.FilterTo)))
                        continue;
                    
                    // Name is E (event index + 1) and frame index + 1, zero padded, e.g. event 0
                    // frame 4 gives "C1-E001-005".
                    li = new ListViewItem();
                    // Column1 : Frame name
                    li.Text = string.Format("C1-E{0:000}-{1:000}", ev.Index + 1, fr.Index + 1); 
                    
                    // Column2 : Frame size
                    li.SubItems.Add(string.Format("{0:D}KB", fr.Size / 1024));
                    
                    // Column3 : Date/Time
                    li.SubItems.Add(fr.StartTime.ToShortDateString()+" "+fr.StartTime.ToLongTimeString());
                    
                    // Column4 : Unit name/SN
                    li.SubItems.Add(GetUnitName(ev.SerialNumber.ToString("X")));
                    
                    // Icon could be either a normal pic or a no-video-signal pic
                    FrameData fd = new FrameData();
                    if (fr.NoVideoSignal)
                    {
                        // Image 4 of mcImageList is the no-video-signal icon and image 0 the
                        // normal one; UpdateDetails reapplies the same rule.
                        li.ImageIndex = 4;
                        fd.NoVideoSignal = true;
                    }
                    else
                    {
                        li.ImageIndex = 0;	// 0-based
                        fd.NoVideoSignal = false;
                    }

                    // FrameData carries the only link from a row back to its frame, used by Seek,
                    // ExportFrame and the player.
                    fd.EventIndex = number-1;
                    fd.FrameIndex = fr.Index;

                    li.Tag = fd;

                    mcListViewData.Add(li);
                }
            }

            return true;
        }

        /*
            Return Unit assigned name by user.
            If non found, return SN.
        */
        string GetUnitName(string unitSerialID)
        {
            // An empty stored name counts as unset, so the hex serial number is shown instead.
            if(appSettings[unitSerialID, ""] != "")
                return appSettings[unitSerialID, ""];
            return unitSerialID;
        }


        /*
            Load the list view with all activated events frames.
            Note that the storage card have to contain the "index" file, 
            otherwise no events are to be loaded.
        */
        bool LoadListData()
        {
            EventListError eventListError = mcEvents.LoadList();
            if(eventListError != EventListError.ListOk)
                DisplayError(eventListError);

            // Sorting must happen before BuildViewList so event positions in FrameData match the
            // sorted order.
            mcEvents.Sort(MCEvents.CompareByDate);
                
            // Build data for the list
            BuildViewList();

            // Show main status
            UpdateStatus();
            
            // Update filter status
            UpdateFilterStatus();
            return true;
        }

        void DisplayError(EventListError eventListError)
        {
            
            switch (eventListError)
            {
                case EventListError.IndexNotFound:
                    DisplayUserMessage("Events Not Found", MessageBoxButtons.OK);
                    break;

                case EventListError.storageNotAvailable:
                    DisplayUserMessage("Storage Card is not Available", MessageBoxButtons.OK);
                    break;
            }
        }

        void DisplayUserMessage(string message, MessageBoxButtons messageBoxButton)
        {

            MessageBox.Show(message, "MemoCam", messageBoxButton, 
                MessageBoxIcon.Warning, 
                MessageBoxDefaultButton.Button1);
        }


        /*
            Update the status bar.
        */
        bool UpdateStatus()
        {
            string status = "";

            // Size is in KB
            long size = mcEvents.FramesSize / 1024;
            // Free in %
            double free = (100 - (double)(mcEvents.FramesSize) / 
                (double)(mcEvents.EventsCapacity) * 100);
            // Round to 1 decimal
            free = System.Math.Round(free, 1);

            // With no card present the line shows zeros rather than values from the last load.
            if (mcEvents.DetectStorage())
                status = string.Format("{0} frames | {1} KB | {2}% Free", mcEvents.FramesCount.ToString(), size.ToString(), free);
            else
                status = string.Format("{0} frames | {1} KB | {2}% Free", 0, 0, 0);
            
            // Update main status bar
            mainStatusBar.Text = status;
      
            return true;
        }


        /*
            Update the filter toolbar button appearance.
        */
        bool UpdateFilterStatus()
        {
            // Update main toolbar look
            if (mcFilter.Active)
                toolBarButtonFilter.Pushed = true;
            else
                toolBarButtonFilter.Pushed = false;
            return true;
        }


        /*
            Activating a list item starts the player.
        */
        private void imagesView_ItemActivate(object sender, System.EventArgs e)
        {
            // Activate the player
            StartPlay();
        }

     
        /*
            Activate the player class.
            Note : This function support multiple selection. 
        */
        bool StartPlay()
        {
            // Get the selected items
            ListView.SelectedIndexCollection selectedCol = imagesView.SelectedIndices;

            // Iterate on selected indices
            FrameData frameData;
            // Only the first selected item is played; the loop breaks after one pass.
            foreach (int index in selectedCol)
            {
                frameData = (FrameData)(imagesView.Items[index].Tag);
                
                // Setup frame data
                mcPlayer.SetFrame(frameData);
                

                // Invoke the form
                mcPlayer.ShowDialog();

                
                // The player may have moved to another frame, so that frame is reselected on
                // return.
                frameData = mcPlayer.GetCurrentFrame();
                
                SelectItem(frameData);
                // Try only 1st selection
                break;
            }

            return true;
        }


        /*
            Refresh File's list
        */
        private void menuItemRefresh_Click(object sender, System.EventArgs e)
        {
            // Do the Refresh
            DoDataRefresh();
            
        }


        /*
            Exit application
        */
        private void menuItemExit_Click(object sender, System.EventArgs e)
        {
            mcPlayer.Close();
            Close();
        }


        /*
            Callback function for filter menu option
        */
        private void menuItemFilter_Click(object sender, System.EventArgs e)
        {
            ShowFilterDlg();
        }

        /*
            Show filter dialog.
            Allows setting of filter "from" & "to" DateTime fields.
        */
        bool ShowFilterDlg()
        {
            MCFilterDlg mcFilterDlg = new MCFilterDlg(mcFilter);

            // Settings are saved and the list rebuilt only when the dialog is confirmed with OK.
            if (mcFilterDlg.ShowDialog() == DialogResult.OK)
            {
                // Dialog closed => filter is updated
                Application.DoEvents();
                // DoEvents lets the closed dialog repaint away before the wait cursor shows.
                Cursor.Current = Cursors.WaitCursor;

                // Save filter settings in the appsettings
                appSettings["FilterFrom", ""] = mcFilter.FilterFrom.ToShortDateString()+" "+mcFilter.FilterFrom.ToLongTimeString();
                appSettings["FilterTo", ""] = mcFilter.FilterTo.ToShortDateString()+" "+mcFilter.FilterTo.ToLongTimeString();       
                appSettings["FilterActive", ""] = mcFilter.Active ? "1" : "0"; 
 
                // Rebuild the list
                BuildViewList();
                // Update thumbnail's scroll bar status
                UpdateScrollBar();
                // Update thumbnails or detail list
                if (imagesView.View == View.LargeIcon)
                    UpdateThumbnails();
                else
                    UpdateDetails();

                Cursor.Current = Cursors.Default;
            }
            // Update filter status, may have changed
            UpdateFilterStatus();
            mcFilterDlg.Dispose();
            return true;
        }
        
        
        /*
            When application terminates, save settings to appsettings class.
        */
        private void Main_Closed(object sender, System.EventArgs e)
        {
            // Stop Storage change notifications
            mcStorageDetector.Stop();
            
            // Save current settings
           appSettings.Save();
        }


        /*
            Callback function for toolbar button events.
            Three buttons are available: 
            1. Details.
            2. Thumbnail.
            3. Filter.
        */
        private void mainToolbar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            // Button positions follow the order added in InitializeComponent: Details, Thumbnails,
            // Filter.
            switch (mainToolbar.Buttons.IndexOf(e.Button))
            {
                // Details
                case 0:
                    DisplayDetails();
                    break;
                    
                // Thumbnail
                case 1:    
                    // Thumbnail
                    DisplayThumbnail();
                    break;
                // Filter
                case 2:
                    ShowFilterDlg();
                    break;
            }
        }


        private void menuItemPlay_Click(object sender, System.EventArgs e)
        {
            // Activate the player
            StartPlay();
        }

        private void menuItemTools_Click(object sender, System.EventArgs e)
        {
            // Update play menu
            menuItemPlay.Enabled = imagesView.SelectedIndices.Count > 0 ? true : false; 
        }

        private void menuItemTools_Popup(object sender, System.EventArgs e)
        {
            // Get the selected items
            ListView.SelectedIndexCollection selectedCol = imagesView.SelectedIndices;
            
            
            // Update play menu
            menuItemPlay.Enabled = imagesView.SelectedIndices.Count > 0 ? true : false;
            // Update view picture menu
            menuItemView.Enabled = imagesView.SelectedIndices.Count > 0 ? true : false;
            // Update rename unit menu
            menuItemRenameUnit.Enabled = imagesView.SelectedIndices.Count > 0 ? true : false;

            // Iterate on selected indices
            menuItemCheckImageIntegrity.Enabled = false;
           
            FrameData frameData;
            // Only the first selection decides whether the integrity item is enabled; with none
            // selected it stays disabled.
            foreach (int index in selectedCol)
            {
                frameData = (FrameData)(imagesView.Items[index].Tag);
                // Get HP checksum status, if enable : hp authentication supported
                mcEvents.Seek(frameData);
                menuItemCheckImageIntegrity.Enabled = mcEvents.CurrentFrameAuthenticationEnable ? true : false;
                // Try only 1st selection
                break;
            }
        }

        private void menuItemView_Click(object sender, System.EventArgs e)
        {
            string exportFile = "";

            // Get the selected items
            ListView.SelectedIndexCollection selectedCol = imagesView.SelectedIndices;

            // Iterate on selected indices
            FrameData frameData;
            foreach (int index in selectedCol)
            {
                frameData = (FrameData)(imagesView.Items[index].Tag);

                // Exported file path
                exportFile = MCCommon.GetApplicationDirectory();
                // If nothing is selected exportFile stays empty and is still passed to
                // Process.Start.
                exportFile += exportFilePath;

                // Export the jpeg file
                mcEvents.ExportFrame(frameData, exportFile);

                // Try only 1st selection
                break;
            }
            // Call image viewing software; Mono's shell execute never reaches xdg-open, so on Unix
            // the file is handed to it directly
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                System.Diagnostics.Process.Start("xdg-open", "\"" + exportFile + "\"");
            else
                System.Diagnostics.Process.Start(exportFile, "");
        }

        private void menuItemRenameUnit_Click(object sender, System.EventArgs e)
        {
            // Get the selected items
            ListView.SelectedIndexCollection selectedCol = imagesView.SelectedIndices;
           
            string unitSerialID = "";

            // Iterate on selected indices
            FrameData frameData;
            foreach (int index in selectedCol)
            {
                frameData = (FrameData)(imagesView.Items[index].Tag);

                // Get the unit SN
                mcEvents.Seek(frameData);

                // The rename dialog receives this serial number; with no selection it gets an
                // empty string.
                unitSerialID = mcEvents.CurrentFrameSerialNumber;

                // Try only 1st selection
                break;
            }
            
            // Invoke the rename unit dialog
            RenameUnitDlg renameUnitDlg = new RenameUnitDlg(unitSerialID);
            if (renameUnitDlg.ShowDialog() == DialogResult.OK)
            {
                // The name is stored under the serial ID key that GetUnitName looks up; the list
                // shows it only after the next rebuild.
                appSettings[renameUnitDlg.UnitSerialID, ""] = renameUnitDlg.UnitName;
            }
        }

        private void menuItemEventDetails_Click(object sender, System.EventArgs e)
        {
            // Create the dialog
            MCEventDetailsDlg eventDetailsDlg = new MCEventDetailsDlg();
            
            // Get the selected items
            ListView.SelectedIndexCollection selectedCol = imagesView.SelectedIndices;
            
            // Returns before Seek, so the dialog is never shown without a current frame.
            if (selectedCol.Count == 0)
                return;
            
            // Iterate on selected indices
            FrameData frameData;
            foreach (int index in selectedCol)
            {
                frameData = (FrameData)(imagesView.Items[index].Tag);

                // We set the current frame to the 1st selected frame
                mcEvents.Seek(frameData);
                
                // Break once got first selected frame
                break;
            }
            
            // Display all the event info
            eventDetailsDlg.AddProperty("Serial Number:", mcEvents.CurrentFrameSerialNumber);
            eventDetailsDlg.AddProperty("Number Of Frames", mcEvents.CurrentEventFramesNumber.ToString());
            eventDetailsDlg.AddProperty("Trigger Time", mcEvents.CurrentEventTimeStamp.ToShortDateString() + " " + mcEvents.CurrentEventTimeStamp.ToShortTimeString());
            eventDetailsDlg.AddProperty("Trigger Source", mcEvents.CurrentEventTriggerSource.ToString());
            eventDetailsDlg.AddProperty("Integrity Check", mcEvents.CurrentFrameAuthenticationEnable.ToString());
            eventDetailsDlg.AddProperty("Video Status", mcEvents.CurrentFrameNoVideoSignal == true ?
                "No Video Signal" : "O.K");
            eventDetailsDlg.AddProperty("Image Resolution", mcEvents.CurrentEventFrameWidth.ToString() + "x" + mcEvents.CurrentEventFrameHeight.ToString());

            // Show the dialog
            eventDetailsDlg.ShowDialog();
        }
        

        /*
            Display thumbnail in the main list view
        */
        bool DisplayThumbnail()
        {
            // Set the thumbnail size
            thumbnailImages.ImageSize = new System.Drawing.Size(40, 30);

            // Set the View
            imagesView.View = View.LargeIcon;
            
            // Update Scroll bar
            UpdateScrollBar();

            // Update thumbnails view
            UpdateThumbnails();
            
            
            // Update Toolbar
            UpdateToolbar();

            return true;
        }


        /*
            Switch to Details
        */
        bool DisplayDetails()
        {
            imagesView.View = View.Details;

            UpdateScrollBar();

            UpdateDetails();

            // Update Toolbar
            UpdateToolbar();

            return true;
        }


        /*
            Update the toolbar button pressed state.
        */
        bool UpdateToolbar()
        {
            if (imagesView.View == View.Details)
            {
                toolBarButtonDetails.Pushed = true;
                toolBarButtonThumbnails.Pushed = false;
            }
            else if (imagesView.View == View.LargeIcon)
            {
                toolBarButtonThumbnails.Pushed = true;
                toolBarButtonDetails.Pushed = false;
            }

            return true;
        }



        /*
            Callback function for V-Scroll bar control.
            Update thumbnails or details based on current Viw selection.
        */
        private void vScrollBar_ValueChanged(object sender, System.EventArgs e)
        {
            topMostItem = vScrollBar.Value;

            if (imagesView.View == View.LargeIcon)
                UpdateThumbnails();
            else if (imagesView.View == View.Details)   
                UpdateDetails();
          
        }


        /*
            Add items to Details view.
        */
        bool UpdateDetails()
        {
            // Only the page starting at topMostItem is loaded; topMostItem + index must stay below
            // mcListViewData.Count.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            int index = 0;

            // Clear previous data
            imagesView.Items.Clear();

            // if storage card is disconnected, return.
            if (mcListViewData.Count == 0)
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                return true;

            }

            imagesView.BeginUpdate();

           
            // Items are reused objects from mcListViewData, so they must be removed by the Clear
            // above before being added again.
            for (; index < maxNoOfVisibleItems; index++)
            {
                imagesView.Items.Add(mcListViewData[topMostItem + index]);

                FrameData framedata = (FrameData)mcListViewData[topMostItem + index].Tag;
                imagesView.Items[index].ImageIndex = framedata.NoVideoSignal ? 4 : 0;
            }

            // Reassigned here because thumbnail view changes ImageList contents; details icons
            // come from mcImageList.
            imagesView.SmallImageList = mcImageList;

            imagesView.EndUpdate();
            // The Update processing 
           
          

            System.Windows.Forms.Application.DoEvents();
            System.Windows.Forms.Cursor.Current = Cursors.Default;
            return true;
        }


        /*
            Update the list view with all available thumbnails.
            Here you can see how flexible and powerfull the architecture is.
            The list note knows nothing about the actual JPEG file or the HP
            hander algorithms, it only deals with the FrameData struct which
            makes it hardware and exchangble file type independent.
        */
        bool UpdateThumbnails()
        {
            FrameData frameData;
            
            int index = 0;

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            // Change Thread Priority
            Thread.CurrentThread.Priority = ThreadPriority.Highest;

            // Begin update
            imagesView.BeginUpdate();
            // Clear View
            imagesView.Items.Clear();
            // Thumbnail ImageList holds only the current page, so item image index equals its
            // position on the page.
            thumbnailImages.Images.Clear();

             // Add to cache
            for (; index < maxNoOfVisibleItems; index++)
            {
                // Same bound as UpdateDetails; an empty list gives maxNoOfVisibleItems 0 and
                // neither loop runs.
                frameData = (FrameData)mcListViewData[topMostItem + index].Tag;
                // Read thumbnail and add to list
                mcEvents.AddToThumbnailCache(frameData);
            }

            
            // Display thumbnails
            index = 0;
            for (; index < maxNoOfVisibleItems; index++)
            {
                frameData = (FrameData)(mcListViewData[topMostItem + index].Tag);

                // Move to the specified frame
                mcEvents.Seek(frameData);

                // Call the event's read thumbnail method that returns an image from the cache
                Bitmap bitmap = mcEvents.ReadFrameThumbnail();

                // Insert image to the image view
                thumbnailImages.Images.Add(bitmap);
                imagesView.Items.Add(mcListViewData[topMostItem + index]);
                // *** Very important *** : image list labling is 0 based
                imagesView.Items[index].ImageIndex = index;
            }

            imagesView.LargeImageList = thumbnailImages;

            imagesView.EndUpdate();
            // The Update processing 
            System.Windows.Forms.Application.DoEvents();

            System.Windows.Forms.Cursor.Current = Cursors.Default;

            return true;
        }

  

        /*
            Set the scroll bar on the right side.
        */
        bool SetScrollBarPosition()
        {
            vScrollBar.Height = imagesView.Height;
            // Docking to the right below overrides this placement and size.
            vScrollBar.Left = imagesView.Left + imagesView.Width - 50;
            
            
            vScrollBar.Top = imagesView.Top;
            vScrollBar.Width = 15;
            vScrollBar.BringToFront();

            vScrollBar.Dock = DockStyle.Right;

            return true;
        }


        /*
            Update the scroll bar based on the list item amount.
            Repaint the scroll bar.
        */
        bool UpdateScrollBar()
        {
            vScrollBar.Minimum = 0;
            vScrollBar.SmallChange = 2;
            // Update the total no. of items based on the view
            maxNoOfVisibleItems = System.Math.Min(8, mcListViewData.Count);
            if (imagesView.View == View.Details)
            {
                vScrollBar.SmallChange = 1;
                maxNoOfVisibleItems = System.Math.Min(13, mcListViewData.Count);
            }
            // A shorter list or a longer page moves the page back so that it ends at the list's
            // end; the scroll bar moves first, so the new Maximum does not page past the end.
            topMostItem = System.Math.Max(0, System.Math.Min(topMostItem, mcListViewData.Count - maxNoOfVisibleItems));
            vScrollBar.Value = topMostItem;
            // With an empty list Maximum becomes -1.
            vScrollBar.Maximum = mcListViewData.Count - 1;
            // LargeChange equals the page size, so one page click moves a whole page.
            vScrollBar.LargeChange = maxNoOfVisibleItems;
            return true;
        }


        /*
            Select the specified item.
        */
        void SelectItem(FrameData selectedFrameData)
        {
            // Searches only the items on the current page; a frame outside it is not selected.
            foreach (ListViewItem li in imagesView.Items)
            {
                FrameData frameData = (FrameData)li.Tag;

              
                // Is this the one ?
                if (frameData.FrameIndex == selectedFrameData.FrameIndex && frameData.EventIndex == selectedFrameData.EventIndex)
                {
                    li.Selected = true;
                    li.Focused = true;
                    imagesView.EnsureVisible(li.Index);
                    break;
                }
            }
        }

        bool DeleteAllImages()
        {
            return mcEvents.DeleteAllImages();
        }

      

        private void menuItemAbout_Click(object sender, System.EventArgs e)
        {
            MCAboutDlg dlg = new MCAboutDlg();
            dlg.ShowDialog();
        }

        private void menuItemThumbnail_Click(object sender, System.EventArgs e)
        {
            DisplayThumbnail();
        }

        private void menuItemDetails_Click(object sender, System.EventArgs e)
        {
            DisplayDetails();
        }

        private void menuItemDelete_Click(object sender, System.EventArgs e)
        {
            Application.DoEvents();
            Cursor.Current = Cursors.WaitCursor;
            // Deletion is followed by a full reload so the list and status reflect the emptied
            // card.
            DeleteAllImages();
            DoDataRefresh();
            Cursor.Current = Cursors.Default;  
        }

        

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.menuItemTools = new System.Windows.Forms.MenuItem();
            this.menuItemAbout = new System.Windows.Forms.MenuItem();
            this.menuItemSep1 = new System.Windows.Forms.MenuItem();
            this.menuItemDelete = new System.Windows.Forms.MenuItem();
            this.menuItemSep2 = new System.Windows.Forms.MenuItem();
            this.menuItemPlay = new System.Windows.Forms.MenuItem();
            this.menuItemView = new System.Windows.Forms.MenuItem();
            this.menuItemRenameUnit = new System.Windows.Forms.MenuItem();
            this.menuItemFilter = new System.Windows.Forms.MenuItem();
            this.menuItemCheckImageIntegrity = new System.Windows.Forms.MenuItem();
            this.menuItemSep3 = new System.Windows.Forms.MenuItem();
            this.menuItemExit = new System.Windows.Forms.MenuItem();
            this.menuView = new System.Windows.Forms.MenuItem();
            this.menuItemRefresh = new System.Windows.Forms.MenuItem();
            this.menuItemSep4 = new System.Windows.Forms.MenuItem();
            this.menuItemEventDetails = new System.Windows.Forms.MenuItem();
            this.menuItemSep5 = new System.Windows.Forms.MenuItem();
            this.menuItemDetails = new System.Windows.Forms.MenuItem();
            this.menuItemThumbnail = new System.Windows.Forms.MenuItem();
            this.imagesView = new System.Windows.Forms.ListView();
            this.columnImageName = new System.Windows.Forms.ColumnHeader();
            this.columnImageSize = new System.Windows.Forms.ColumnHeader();
            this.columnImageDate = new System.Windows.Forms.ColumnHeader();
            this.columnSerialNumber = new System.Windows.Forms.ColumnHeader();
            this.mcImageList = new System.Windows.Forms.ImageList();
            this.mainToolbar = new System.Windows.Forms.ToolBar();
            this.toolBarButtonDetails = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonThumbnails = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonFilter = new System.Windows.Forms.ToolBarButton();
            this.mainStatusBar = new System.Windows.Forms.StatusBar();
            this.thumbnailImages = new System.Windows.Forms.ImageList();
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.menuItemTools);
            this.mainMenu.MenuItems.Add(this.menuView);
            // 
            // menuItemTools
            // 
            this.menuItemTools.MenuItems.Add(this.menuItemAbout);
            this.menuItemTools.MenuItems.Add(this.menuItemSep1);
            this.menuItemTools.MenuItems.Add(this.menuItemDelete);
            this.menuItemTools.MenuItems.Add(this.menuItemSep2);
            this.menuItemTools.MenuItems.Add(this.menuItemPlay);
            this.menuItemTools.MenuItems.Add(this.menuItemView);
            this.menuItemTools.MenuItems.Add(this.menuItemRenameUnit);
            this.menuItemTools.MenuItems.Add(this.menuItemFilter);
            this.menuItemTools.MenuItems.Add(this.menuItemCheckImageIntegrity);
            this.menuItemTools.MenuItems.Add(this.menuItemSep3);
            this.menuItemTools.MenuItems.Add(this.menuItemExit);
            this.menuItemTools.Text = "Tools";
            this.menuItemTools.Popup += new System.EventHandler(this.menuItemTools_Popup);
            this.menuItemTools.Click += new System.EventHandler(this.menuItemTools_Click);
            // 
            // menuItemAbout
            // 
            this.menuItemAbout.Text = "AboutMemoCam";
            this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
            // 
            // menuItemSep1
            // 
            this.menuItemSep1.Text = "-";
            // 
            // menuItemDelete
            // 
            this.menuItemDelete.Text = "Delete All Images";
            this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
            // 
            // menuItemSep2
            // 
            this.menuItemSep2.Text = "-";
            // 
            // menuItemPlay
            // 
            this.menuItemPlay.Text = "Play";
            this.menuItemPlay.Click += new System.EventHandler(this.menuItemPlay_Click);
            // 
            // menuItemView
            // 
            this.menuItemView.Text = "View";
            this.menuItemView.Click += new System.EventHandler(this.menuItemView_Click);
            // 
            // menuItemRenameUnit
            // 
            this.menuItemRenameUnit.Text = "Rename Unit";
            this.menuItemRenameUnit.Click += new System.EventHandler(this.menuItemRenameUnit_Click);
            // 
            // menuItemFilter
            // 
            this.menuItemFilter.Text = "Filter";
            this.menuItemFilter.Click += new System.EventHandler(this.menuItemFilter_Click);
            // 
            // menuItemCheckImageIntegrity
            // 
            this.menuItemCheckImageIntegrity.Text = "Check Image Integrity";
            // 
            // menuItemSep3
            // 
            this.menuItemSep3.Text = "-";
            // 
            // menuItemExit
            // 
            this.menuItemExit.Text = "Exit";
            this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
            // 
            // menuView
            // 
            this.menuView.MenuItems.Add(this.menuItemRefresh);
            this.menuView.MenuItems.Add(this.menuItemSep4);
            this.menuView.MenuItems.Add(this.menuItemEventDetails);
            this.menuView.MenuItems.Add(this.menuItemSep5);
            this.menuView.MenuItems.Add(this.menuItemDetails);
            this.menuView.MenuItems.Add(this.menuItemThumbnail);
            this.menuView.Text = "View";
            // 
            // menuItemRefresh
            // 
            this.menuItemRefresh.Text = "Refresh";
            this.menuItemRefresh.Click += new System.EventHandler(this.menuItemRefresh_Click);
            // 
            // menuItemSep4
            // 
            this.menuItemSep4.Text = "-";
            // 
            // menuItemEventDetails
            // 
            this.menuItemEventDetails.Text = "Event Details";
            this.menuItemEventDetails.Click += new System.EventHandler(this.menuItemEventDetails_Click);
            // 
            // menuItemSep5
            // 
            this.menuItemSep5.Text = "-";
            // 
            // menuItemDetails
            // 
            this.menuItemDetails.Text = "Details";
            this.menuItemDetails.Click += new System.EventHandler(this.menuItemDetails_Click);
            // 
            // menuItemThumbnail
            // 
            this.menuItemThumbnail.Text = "Thumbnail";
            this.menuItemThumbnail.Click += new System.EventHandler(this.menuItemThumbnail_Click);
            // 
            // imagesView
            // 
            this.imagesView.Columns.Add(this.columnImageName);
            this.imagesView.Columns.Add(this.columnImageSize);
            this.imagesView.Columns.Add(this.columnImageDate);
            this.imagesView.Columns.Add(this.columnSerialNumber);
            this.imagesView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.imagesView.FullRowSelect = true;
            this.imagesView.Location = new System.Drawing.Point(0, 0);
            this.imagesView.Name = "imagesView";
            this.imagesView.Size = new System.Drawing.Size(240, 268);
            this.imagesView.SmallImageList = this.mcImageList;
            this.imagesView.TabIndex = 0;
            this.imagesView.View = System.Windows.Forms.View.Details;
            this.imagesView.ItemActivate += new System.EventHandler(this.imagesView_ItemActivate);
            // 
            // columnImageName
            // 
            this.columnImageName.Text = "Name";
            this.columnImageName.Width = 90;
            // 
            // columnImageSize
            // 
            this.columnImageSize.Text = "Size";
            this.columnImageSize.Width = 60;
            // 
            // columnImageDate
            // 
            this.columnImageDate.Text = "Date";
            this.columnImageDate.Width = 60;
            // 
            // columnSerialNumber
            // 
            this.columnSerialNumber.Text = "Serial Number";
            this.columnSerialNumber.Width = 60;
            // 
            // mcImageList
            // 
            this.mcImageList.Images.Clear();
            this.mcImageList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource"))));
            this.mcImageList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.mcImageList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            this.mcImageList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
            this.mcImageList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource4"))));
            // 
            // mainToolbar
            // 
            this.mainToolbar.Buttons.Add(this.toolBarButtonDetails);
            this.mainToolbar.Buttons.Add(this.toolBarButtonThumbnails);
            this.mainToolbar.Buttons.Add(this.toolBarButtonFilter);
            this.mainToolbar.ImageList = this.mcImageList;
            this.mainToolbar.Name = "mainToolbar";
            this.mainToolbar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.mainToolbar_ButtonClick);
            // 
            // toolBarButtonDetails
            // 
            this.toolBarButtonDetails.ImageIndex = 1;
            this.toolBarButtonDetails.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            // 
            // toolBarButtonThumbnails
            // 
            this.toolBarButtonThumbnails.ImageIndex = 2;
            this.toolBarButtonThumbnails.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            // 
            // toolBarButtonFilter
            // 
            this.toolBarButtonFilter.ImageIndex = 3;
            this.toolBarButtonFilter.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            // 
            // mainStatusBar
            // 
            this.mainStatusBar.Location = new System.Drawing.Point(0, 246);
            this.mainStatusBar.Name = "mainStatusBar";
            this.mainStatusBar.Size = new System.Drawing.Size(240, 22);
            // 
            // thumbnailImages
            // 
            this.thumbnailImages.ImageSize = new System.Drawing.Size(32, 32);
            // 
            // vScrollBar
            // 
            this.vScrollBar.Location = new System.Drawing.Point(220, 54);
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.Size = new System.Drawing.Size(20, 162);
            this.vScrollBar.SmallChange = 2;
            this.vScrollBar.TabIndex = 2;
            this.vScrollBar.ValueChanged += new System.EventHandler(this.vScrollBar_ValueChanged);
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.imagesView);
            this.Controls.Add(this.vScrollBar);
            this.Controls.Add(this.mainStatusBar);
            this.Controls.Add(this.mainToolbar);
            this.KeyPreview = true;
            this.Menu = this.mainMenu;
            this.MinimizeBox = false;
            this.Name = "Main";
            this.Text = "MemoCam";
            this.Closed += new System.EventHandler(this.Main_Closed);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
