using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Dcl;
using DRAVEVIO.Robotics.Dcl.IOSystem;
using DRAVEVIO.Robotics.Tps;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.WinCore.TPAppFwkRuntime;

using DRAVEVIO.Robotics.Tps.Settings;

using ListView = DRAVEVIO.Robotics.Tps.Windows.Forms.ListView;
using ListViewItem = DRAVEVIO.Robotics.Tps.Windows.Forms.ListViewItem;
using MenuItem = DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem;
using MainMenu = DRAVEVIO.Robotics.Tps.Windows.Forms.MainMenu;


namespace DRAVEVIO.Robotics.Tps.Controls
{
    internal class TpsCtrlIOPreferences : TpsCtrlTbPgDlg, Tps.Controls.ITpsViewIoBackgroundLoading
    {
        #region Types
        /// <summary>
        /// The preferences operation mode.
        /// </summary>
        private enum PrefMode
        {
            /// <summary>
            /// Result Mode.
            /// </summary>
            ResultMode = 0,
            /// <summary>
            /// Edit Mode.
            /// </summary>
            EditMode = 1,
            /// <summary>
            /// Disable mode.
            /// </summary>
            DisableMode = 2,
        }
        #endregion

        #region Member variables
        /// <summary>
        /// DCL IO system reference.
        /// </summary>
        protected IOSystem _dclIO;
        /// <summary>
        /// DCL IO system created locally.
        /// </summary>
        private bool _bDclIOCreatedLocally;
        //Flag to indicate if custom Most Common list was custom made
        private bool _mostComCustListExist;
        /// <summary>
        /// All IO signals list view.
        /// </summary>
        private ListView _allSignals;
        /// <summary>
        /// The Checked Signals List View.
        /// </summary>
        private ListView _checkedSignals;
        //This HashTabel will always hold a copy of the current Most Common signals
        private System.Collections.Hashtable _mostCommons;
        /// <summary>
        /// The TPU resource manager.
        /// </summary>
        protected TpsResourceManager _tpsRM;
        /// <summary>
        /// IO data signals list view.
        /// </summary>
        private ListView _listView;
        /// <summary>
        /// Heading of the page.
        /// </summary>
        private TpsCtrlTbPgDlgHeading _tbPgHeading;
        /// <summary>
        /// The command bar.
        /// </summary>
        private CommandBar _cmdBar;
        /// <summary>
        /// The UAS view level.
        /// </summary>
        private string _uasViewLevel = String.Empty;
        /// <summary>
        /// IO Grant.
        /// </summary>
        private Controller.Grant _grantCFG;
        /// <summary>
        /// Holds the preferences operation mode.
        /// </summary>
        private PrefMode _mode = PrefMode.EditMode;
        /// <summary>
        /// Flag that indicates if the button Results have been pressed the first time.
        /// </summary>
        private bool _isFirstPreview = true;
        #endregion
        public TpsCtrlIOPreferences(IOSystem ioSystemRef)
        {
            try
            {
                _tpsRM = new TpsResourceManager();

                InitializeComponent();
                /// Initialisation of DclIO.
                if (ioSystemRef != null)
                {
                    _dclIO = ioSystemRef;
                }
                else
                {
                    _dclIO = new IOSystem();
                    _bDclIOCreatedLocally = true;
                }
                // Always true here; the controls and the hashtable are built only when an IO
                // system is available.
                if (_dclIO != null)
                {
                    _setupControls();
                    this._mostCommons = new System.Collections.Hashtable();
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHelp.GenerateException(this, "TpsCtrlIOPreferences", ex);
            }
        }

        #region IMPLEMENTATION OF ITpsViewIoBackgroundLoading
        void ITpsViewIoBackgroundLoading.BackgroundLoad()
        {
            try
            {
                // Order matters: _mostCommons must be filled before _checkMostCommonSignals, and
                // _allSignals before it is copied into _listView.
                this._readMostCommon();
                this._ComposeAllSignalsCollection();
                for (int i = 0; i < this._allSignals.Items.Count; i++)
                {
                    // The same item objects are shared by _allSignals and _listView, so ticking in
                    // the view is visible through _allSignals as well.
                    this._listView.Items.Add(this._allSignals.Items[i]);
                }
                this._checkMostCommonSignals();
            }
            catch (GeneralException ge)
            {
                ExceptionHelp.ReThrowException(this, "ITpsViewIoBackgroundLoading.BackgroundLoad", ge);
            }
            catch (System.Exception ex)
            {
                ExceptionHelp.GenerateException(this, "ITpsViewIoBackgroundLoading.BackgroundLoad", ex);
            }
        }
        #region METHODS
        /// <summary>
        /// This method reads the values from the most common signal elements and check the
        /// correct signals from the list corresponding to the most common list.
        /// </summary>
        private void _checkMostCommonSignals()
        {
            try
            {
                String strHashString = String.Empty;
                foreach (ListViewItem listItem in _listView.Items)
                {
                    // Every item's Tag must be an IODataInfo; the URL is the key shared with
                    // _mostCommons.
                    strHashString = ((IODataInfo)listItem.Tag).Url;

                    if (this._mostCommons.ContainsKey(strHashString))
                    {
                        listItem.Checked = true;
                    }
                    else
                    {
                        listItem.Checked = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelp.GenerateException(this, "_checkMostCommonSignals", ex);
            }
        }

        /// <summary>
        /// Read the Most Common signals.
        /// </summary>
        private void _readMostCommon()
        {
            try
            {
                // Cleared first because Hashtable.Add throws on a key that already exists; a
                // controller list holding the same URL twice would still throw.
                _mostCommons.Clear();
                IODataInfoCollection signals = _dclIO.GetSignals(IOFilterType.MostCommon_Bit);
                foreach (IODataInfo ioInfo in signals)
                {
                    _mostCommons.Add(ioInfo.Url, ioInfo);
                }
            }
            catch (GeneralException ge)
            {
                ExceptionHelp.ReThrowException(this, "_readMostCommon", ge);
            }
            catch (Exception ex)
            {
                ExceptionHelp.GenerateException(this, "_readMostCommon", ex);
            }
        }

        /// <summary>
        /// All the signals in the IOListView are selected.
        /// </summary>
        /// <param name="check">
        /// If* true*, select all signals.
        /// </param>
        private void _CheckUncheckSignals(bool check)
        {
            try
            {
                foreach (ListViewItem item in _listView.Items)
                {
                    item.Checked = check;
                }
                _listView.Invalidate();
            }
            catch (Exception e)
            {
                ExceptionHelp.GenerateException(this, "_CheckUncheckSignals", e);
            }
        } // CheckUncheckSignals ()

        /// <summary>
        /// The Checked Signals List View is generated.
        /// </summary>
        private void _ComposeCheckedSignalsCollection()
        {
            try
            {
                if (_mode == PrefMode.EditMode)
                {
                    // With a custom order, existing entries are kept and only new ticks are
                    // appended, which preserves the user's arrangement; otherwise the list is
                    // rebuilt and sorted below.
                    if (!_mostComCustListExist)
                    {
                        _checkedSignals.Items.Clear();
                    }
                    Boolean duplicateSignal;
                    Int32 loop, loopCount;
                    foreach (ListViewItem item in _listView.Items)
                    {
                        duplicateSignal = false;
                        loop = 0;
                        loopCount = _checkedSignals.Items.Count;
                        if (item.Checked)
                        {
                            item.Selected = false;
                            if (_mostComCustListExist)
                            {
                                // Linear duplicate scan: O(n·m) over all items and the checked
                                // entries, acceptable for panel-sized lists.
                                for (loop = 0; loop < loopCount; loop++)
                                {
                                    if (_checkedSignals.Items[loop].Equals(item))
                                    {
                                        duplicateSignal = true;
                                        break;
                                    }
                                }
                                if (!duplicateSignal)
                                {
                                    _checkedSignals.Items.Add(item);
                                }
                            }
                            else
                            {
                                _checkedSignals.Items.Add(item);
                            }
                        }
                        else
                        {
                            // An unticked signal that is still most common is cleared on the
                            // controller right away, even before Apply.
                            if (this._mostCommons.ContainsKey(((IODataInfo)item.Tag).Url))
                            {
                                _dclIO.SetMostCommonSignal((IODataInfo)item.Tag, false);
                                _mostCommons.Remove(((IODataInfo)(item.Tag)).Url);
                            }
                            // A custom list also holds signals ticked since the last Apply.
                            if (_mostComCustListExist)
                            {
                                if (_checkedSignals.Items.Contains(item))
                                {
                                    _checkedSignals.Items.Remove(item);
                                }
                            }
                        }
                    }
                    // Sorting only applies to a freshly built list; a custom order must not be
                    // re-sorted.
                    if (!_mostComCustListExist)
                    {
                        _checkedSignals.Sort();
                    }
                }
                else
                {
                    foreach (ListViewItem item in _checkedSignals.Items)
                    {
                        item.Selected = false;
                    }
                }
            }
            catch (GeneralException ge)
            {
                ExceptionHelp.ReThrowException(this, "_ComposeCheckedSignalsCollection", ge);
            }
            catch (Exception ex)
            {
                ExceptionHelp.GenerateException(this, "_ComposeCheckedSignalsCollection", ex);
            }
        } // ComposeCheckedSignalsCollection ()

        /// <summary>
        /// The All Signals List View is generated.
        /// </summary>
        private void _ComposeAllSignalsCollection()
        {
            try
            {
                _allSignals.Items.Clear();
                IODataInfoCollection signals = _dclIO.GetSignals(IOFilterType.None);
                ListViewItem lstItm;
                foreach (IODataInfo item in signals)
                {
                    lstItm = new ListViewItem(item.Name);
                    // Checks run in this order, so a signal matching several filters gets the
                    // first label; with no match the type column stays empty. _getIODataType uses
                    // the same order.
                    if (IOSignalData.CheckFilter(item.FilterType, IOFilterType.GroupInput))
                    {
                        lstItm.SubItems.Add("GI");
                    }
                    else if (IOSignalData.CheckFilter(item.FilterType, IOFilterType.GroupOutput))
                    {
                        lstItm.SubItems.Add("GO");
                    }
                    else if (IOSignalData.CheckFilter(item.FilterType, IOFilterType.DigInputOnly))
                    {
                        lstItm.SubItems.Add("DI");
                    }
                    else if (IOSignalData.CheckFilter(item.FilterType, IOFilterType.DigOutputOnly))
                    {
                        lstItm.SubItems.Add("DO");
                    }
                    else if (IOSignalData.CheckFilter(item.FilterType, IOFilterType.AnaOutputOnly))
                    {
                        lstItm.SubItems.Add("AO");
                    }
                    else if (IOSignalData.CheckFilter(item.FilterType, IOFilterType.AnaInputOnly))
                    {
                        lstItm.SubItems.Add("AI");
                    }
                    lstItm.Tag = item;
                    _allSignals.Items.Add(lstItm);
                }
                // Sorted so the edit view starts out in the list view's sort order.
                _allSignals.Sort();
            }
            catch (GeneralException ge)
            {
                ExceptionHelp.ReThrowException(this, "_ComposeAllSignalsCollection", ge);
            }
            catch (Exception ex)
            {
                ExceptionHelp.GenerateException(this, "_ComposeAllSignalsCollection", ex);
            }
        } // ComposeAllSignalsCollection ()

        /// <summary>
        /// Method for returning the type of a IO Signal depending on its filter type
        /// </summary>
        /// <param name="ioData">
        /// IODataInfo for the signal.
        /// </param>
        private String _getIODataType(IODataInfo ioData)
        {
            String strType = String.Empty;
            try
            {
                if (IOSignalData.CheckFilter(ioData.FilterType, IOFilterType.GroupInput))
                {
                    strType = "GI";
                }
                else if (IOSignalData.CheckFilter(ioData.FilterType, IOFilterType.GroupOutput))
                {
                    strType = "GO";
                }
                else if (IOSignalData.CheckFilter(ioData.FilterType, IOFilterType.DigInputOnly))
                {
                    strType = "DI";
                }
                else if (IOSignalData.CheckFilter(ioData.FilterType, IOFilterType.DigOutputOnly))
                {
                    strType = "DO";
                }
                else if (IOSignalData.CheckFilter(ioData.FilterType, IOFilterType.AnaOutputOnly))
                {
                    strType = "AO";
                }
                else if (IOSignalData.CheckFilter(ioData.FilterType, IOFilterType.AnaInputOnly))
                {
                    strType = "AI";
                }
                // Returns an empty string when no filter matches.
                return strType;
            }
            catch (GeneralException ge)
            {
                ExceptionHelp.ReThrowException(this, "_getIODataType", ge);
                return String.Empty;
            }
            catch (Exception ex)
            {
                ExceptionHelp.GenerateException(this, "_getIODataType", ex);
                return String.Empty;
            }
        }
        #endregion
        #endregion

        #region EVENTS
        /// <summary>
        /// When the OnClose event occurs handler.
        /// </summary>
        public event EventHandler OnClose;
        #endregion

        #region EVENT HANDLERS
        /// <summary>
        /// The Item Click event handler.
        /// </summary>
        /// <param name="sender">
        /// The sender object of the event.
        /// </param>
        /// <param name="e">
        /// The arguments belonging to the sender object.
        /// </param>
        private void _onItemClick(object sender, EventArgs e)
        {
            try
            {
                if (_mode == PrefMode.EditMode)
                {
                    // Menu positions are fixed by the order in _setupControls: 0 All/Up, 1
                    // None/Down, 2 Result/Edit, 3 Apply, 4 Close. Reordering those additions
                    // breaks every index here.
                    _cmdBar.Menu.MenuItems[3].Enabled = true; // Enable the button "Apply",
                }
                else
                {
                    _cmdBar.Menu.MenuItems[0].Enabled = true; // Enable the button "Up",
                    _cmdBar.Menu.MenuItems[1].Enabled = true; // Enable the button "Down".
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHelp.HandleException(this, "_onItemClick", ex);
            }
        }//_onItemClick()
		private void uas_click_item(object sender, System.EventArgs ce)
		{
			try
			{
				Tps.Windows.Forms.ListView listView = sender as Tps.Windows.Forms.ListView;
				Dcl.NetTrace.Write("ListViewItem\n");
				// The item's tick is toggled as it is activated, then the access-denied notice is
				// shown; this handler never writes to the controller.
				if (listView != null && listView.SelectedItem != null)
				{
					Dcl.NetTrace.Write("ListViewItem1\n");
					if (listView.SelectedItem.Checked)
					{
						listView.SelectedItem.Checked = false;
					}
					else
					{
						listView.SelectedItem.Checked = true;
					}
				}
				Tps.Windows.Forms.GTPUMessageBox.Show(base.Parent.Parent, null, this._tpsRM.GetString("VIEWUAS_TXT_ACCDENIEDMSG"), this._tpsRM.GetString("VIEWUAS_TXT_ACCDENIED"), System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxButtons.OK, new object[0]);
			}
			catch (System.Exception ex)
			{
				Dcl.ExceptionHelp.HandleException(this, "uas_click_item", ex);
			}
		}

		private void uas_click(object sender, System.EventArgs ce)
		{
			try
			{
				Tps.Windows.Forms.GTPUMessageBox.Show(base.Parent.Parent, null, this._tpsRM.GetString("VIEWUAS_TXT_ACCDENIEDMSG"), this._tpsRM.GetString("VIEWUAS_TXT_ACCDENIED"), System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxButtons.OK, new object[0]);
			}
			catch (System.Exception ex)
			{
				Dcl.ExceptionHelp.HandleException(this, "uas_click", ex);
			}
		}

        /// <summary>
        /// The All click event handler.
        /// </summary>
        /// <param name="sender">
        /// The sender object of the event.
        /// </param>
        /// <param name="ce">
        /// The arguments belonging to the sender object.
        /// </param>
        private void _onAllClick(object sender, EventArgs ce)
        {
            try
            {
                if (_mode == PrefMode.EditMode)
                {
                    this._CheckUncheckSignals(true);
                    _cmdBar.Menu.MenuItems[3].Enabled = true; // Enable the button "Apply",
                }
                else
                {
                    // In preview mode this button is Up: it swaps the selected item with the one
                    // above in both the view and _checkedSignals. Index 0 is skipped; with no
                    // selection, -1 fails on indexing and is reported.
                    int i = _listView.SelectedIndex;
                    if (i != 0)
                    {
                        /// Swap elements in the two lists, if they have same number of items.
                        Windows.Forms.ListViewItem tempItem = null;
                        // _checkedSignals holds the previewed items in the view's order. A failure
                        // here is reported and the view swap still goes ahead.
                        try
                        {
                            tempItem = _checkedSignals.Items[i];
                            _checkedSignals.Items[i] = _checkedSignals.Items[i - 1];
                            _checkedSignals.Items[i - 1] = tempItem;
                        }
                        catch (System.Exception ex)
                        {
                            ExceptionHelp.HandleException(this, "Mismatch(Item count) between Edit window and Preview window.", ex);
                        }
                        /// Swap elements in the ListView that belong to IOPreferences.
                        tempItem = _listView.SelectedItem;
                        _listView.Items[i] = _listView.Items[i - 1];
                        _listView.Items[i - 1] = tempItem;

                        _listView.SelectedIndex = i - 1;
                        _cmdBar.Menu.MenuItems[3].Enabled = true; // Enable the button "Apply",
                    }
                    _listView.Invalidate();
                }

            }
            catch (System.Exception ex)
            {
                ExceptionHelp.HandleException(this, "_onAllClick", ex);
            }
        }//_onAllClick()
        /// <summary>
        /// The None click event handler.
        /// </summary>
        /// <param name="sender">
        /// The sender object of the event.
        /// </param>
        /// <param name="ce">
        /// The arguments belonging to the sender object.
        /// </param>
        private void _onNoneClick(object sender, EventArgs ce)
        {
            try
            {
                if (_mode == PrefMode.EditMode)
                {
                    this._CheckUncheckSignals(false);
                    _cmdBar.Menu.MenuItems[3].Enabled = true; // Enable the button "Apply",
                }
                else
                {
                    int i = _listView.SelectedIndex;
                    // Down is the mirror of Up. The last item is not moved.
                    if (i != _listView.Items.Count - 1)
                    {
                        /// Swap elements in the two lists, if they have same number of items.
                        Windows.Forms.ListViewItem tempItem = null;
                        try
                        {
                            tempItem = _checkedSignals.Items[i];
                            _checkedSignals.Items[i] = _checkedSignals.Items[i + 1];
                            _checkedSignals.Items[i + 1] = tempItem;
                        }
                        catch (System.Exception ex)
                        {
                            ExceptionHelp.HandleException(this, "Mismatch(Item count) between Edit window and Preview window.", ex);
                        }
                        /// Swap elements in the ListView that belong to IOPreferences.
                        tempItem = _listView.SelectedItem;
                        _listView.Items[i] = _listView.Items[i + 1];
                        _listView.Items[i + 1] = tempItem;

                        _listView.SelectedIndex = i + 1;
                        _cmdBar.Menu.MenuItems[3].Enabled = true; // Enable the button "Apply",
                    }
                    _listView.Invalidate();
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHelp.HandleException(this, "_onNoneClick", ex);
            }
        }//_onNoneClick()

        /// <summary>
        /// The Result click event handler. Bring selected signals to the top of the list.
        /// </summary>
        /// <param name="sender">
        /// The sender object of the event.
        /// </param>
        /// <param name="ce">
        /// The arguments belonging to the sender object.
        /// </param>
        private void _onResultClick(object sender, EventArgs ce)
        {
            try
            {
                if (_mode == PrefMode.EditMode)
                {
                    _ComposeCheckedSignalsCollection();
                    _listView.Items.Clear();

                    _listView.CheckBoxes = false;
                    _listView.MultiSelect = false;
                    _listView.ShowSelection = true;

                    /// Fill in the IOPreferences ListView with the checked signals,
                    /// there are two alternatives
                    /// The first time the result button is pressed no checked signals will be in the correct order
                    /// All other times the order has to be preserved
                    if (_isFirstPreview)
                    {
                        //Get all checked items i.e most commons
                        IODataInfoCollection signals = _dclIO.GetSignals(IOFilterType.MostCommon_Bit);
                        //loop through all most commons and add to the view
                        for (int i = 0; i < signals.Count; i++)
                        {
                            ListViewItem lstItm = new ListViewItem(signals[i].Name);
                            lstItm.SubItems.Add(this._getIODataType(signals[i]));
                            lstItm.Tag = signals[i];
                            _listView.Items.Add(lstItm);
                        }
                        // Apply writes the order of _checkedSignals, so it takes the previewed items.
                        _checkedSignals.Items.Clear();
                        for (int i = 0; i < _listView.Items.Count; i++)
                        {
                            _checkedSignals.Items.Add(_listView.Items[i]);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < _checkedSignals.Items.Count; i++)
                        {
                            _listView.Items.Add(_checkedSignals.Items[i]);
                        }
                    }

                   
                    _cmdBar.Menu.MenuItems[2].Text = _tpsRM.GetString("VIEWIO_TXT_PREFCMDEDIT");
                    _cmdBar.Menu.MenuItems[0].Enabled = false; // Disable the button "Up",
                    _cmdBar.Menu.MenuItems[1].Enabled = false; // Disable the button "Down".
                    // Up and Down show only arrow images in preview mode; the texts are restored
                    // when switching back to edit.
                    _cmdBar.Menu.MenuItems[0].Text = String.Empty;
                    _cmdBar.Menu.MenuItems[1].Text = String.Empty;

                    _cmdBar.Menu.MenuItems[0].Image = _tpsRM.GetImage("UpArrow.png");
                    _cmdBar.Menu.MenuItems[1].Image = _tpsRM.GetImage("DownArrow.png");

                    _mode = PrefMode.ResultMode;
                }
                else
                {
                    _listView.CheckBoxes = true;
                    _listView.MultiSelect = true;
                    _listView.ShowSelection = false;

                    _listView.Items.Clear();
                    // Back in edit mode the shared _allSignals items are shown again, so their
                    // tick states are kept from before the preview.
                    for (int i = 0; i < _allSignals.Items.Count; i++)
                    {
                        _listView.Items.Add(_allSignals.Items[i]);
                    }
                    _listView.Enabled = true;

                    
                    _cmdBar.Menu.MenuItems[2].Text = _tpsRM.GetString("VIEWIO_TXT_PREFCMDRESULT");
                    _cmdBar.Menu.MenuItems[0].Enabled = true; // Enable the button "Up",
                    _cmdBar.Menu.MenuItems[1].Enabled = true; // Enable the button "Down".
                    _cmdBar.Menu.MenuItems[0].Image = null;
                    _cmdBar.Menu.MenuItems[1].Image = null;
                    _cmdBar.Menu.MenuItems[0].Text = _tpsRM.GetString("VIEWIO_TXT_PREFCMDALL");
                    _cmdBar.Menu.MenuItems[1].Text = _tpsRM.GetString("VIEWIO_TXT_PREFCMDNONE");

                    _mode = PrefMode.EditMode;
                }
                _listView.Invalidate();
                this.Invalidate();
            }
            catch (Exception ex)
            {
                ExceptionHelp.HandleException(this, "_onResultClick", ex);
            }
        }

        /// <summary>
        /// The Close click event handler. When the user decides to discard the Signal Configuation
        /// and no changes are detected an OnClose event is sent to eventHandler. If changes are
        /// detected a MessageBox appears and the user decides to save or not
        /// the new list of most common signals
        /// </summary>
        /// <param name="sender">
        /// The sender object of the event.
        /// </param>
        /// <param name="ce">
        /// The arguments belonging to the sender object.
        /// </param>
        private void _onCloseClick(object sender, EventArgs ce)
        {
            try
            {
                /// Apply button was enabled and changes hasn't been applied,
                /// ask if the list of signals should be applied.
                if (_cmdBar.Menu.MenuItems[3].Enabled)
                {
                    String sDialogCaption = _tpsRM.GetString("VIEWIO_TXT_CLOSE_MOSTCOM_MSG_CAPT");
                    String sDialogText = _tpsRM.GetString("VIEWIO_TXT_CLOSE_MOSTCOM_MSG");

                    Control control = this.Parent;
                    /// Search for the dialog control that has the minimal height and width required by the ViewIO.
                    while ((control.Width < 639) || (control.Height < 390))
                    {
                        control = control.Parent;
                    }

                    GTPUMessageBox.Show(control,
                                        new MessageBoxEventHandler(this._onMostCommonClosing),
                                        sDialogText,
                                        sDialogCaption,
                                        MessageBoxIcon.Question,
                                        MessageBoxButtons.YesNo);
                }
                else
                {
                    if (this.OnClose != null)
                    {
                        this.OnClose(this, new EventArgs());
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHelp.HandleException(this, "_onCloseClick", ex);
            }
        }
        /// <summary>
        /// The event handler for dialog that asks if the current list of signals should be
        /// save as most common signals before closing.
        /// </summary>
        /// <param name="sender">
        /// The sender object of the event.
        /// </param>
        /// <param name="me">
        /// The arguments belonging to the sender object.
        /// </param>
        private void _onMostCommonClosing(object sender, MessageBoxEventArgs me)
        {
            try
            {
                if (me.DialogResult == System.Windows.Forms.DialogResult.Yes)
                {
                    // Applying is called with the mode unchanged, so answering Yes from preview
                    // mode saves the previewed order, and from edit mode saves the ticked set.
                    this._onApplyClick(null, null);
                }
                if (this.OnClose != null)
                {
                    this.OnClose(this, new EventArgs());
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHelp.HandleException(this, "_onMostCommonClosing", ex);
            }
        }
        /// <summary>
        /// The Apply click event handler.
        /// </summary>
        /// <param name="sender">
        /// The sender object of the event.
        /// </param>
        /// <param name="ce">
        /// The arguments belonging to the sender object.
        /// </param>
        private void _onApplyClick(object sender, EventArgs ce)
        {
            try
            {
                System.Collections.Hashtable checkedSignalList = new System.Collections.Hashtable(this._mostCommons.Count);
                // Edit mode: the next preview rebuilds the checked list from the ticks, and
                // _isFirstPreview is cleared so later previews show _checkedSignals rather than
                // the controller's list. Preview mode: the custom order is kept and later
                // compositions only add or remove items instead of clearing and sorting.
                if (_mode == PrefMode.EditMode)
                {
                    _mostComCustListExist = false;
                    _isFirstPreview = false;
                }
                else
                {
                    _mostComCustListExist = true;
                }
                //first the current MostCommons are removed in order to take care of any changes in priority
                _dclIO.RemoveAllMostCommonSignals();

                { // Create the block for temporary variable.
                    // In edit mode this rebuilds _checkedSignals from the ticks. In preview mode
                    // it only deselects items, leaving the order the user arranged.
                    _ComposeCheckedSignalsCollection();
                    _mostCommons.Clear();
                    foreach (Windows.Forms.ListViewItem item in _checkedSignals.Items)
                    {
                        //SetMostCommonSignal not called if this is a duplicate signal
                        if (!_mostCommons.ContainsKey(((IODataInfo)item.Tag).Url))
                        {
                            _dclIO.SetMostCommonSignal((IODataInfo)(item.Tag), true);
                            this._mostCommons.Add(((IODataInfo)item.Tag).Url, (IODataInfo)item.Tag);
                        }
                        /// Store the signals in this list, it is used
                        /// to determine witch signals to disable.
                        checkedSignalList.Add(((IODataInfo)item.Tag).Url, (IODataInfo)item.Tag);
                    }
                    {
                        // Keys are collected and removed afterwards because a Hashtable cannot be
                        // modified while its Keys are being enumerated.
                        System.Collections.Hashtable tempMostCommon = new System.Collections.Hashtable(this._mostCommons.Count);
                        /// Remove the signals from the most common list, if it is present there but user have unchecked it.
                        foreach (Object key in _mostCommons.Keys)
                        {
                            if (!checkedSignalList.ContainsKey(key))
                            {
                                _dclIO.SetMostCommonSignal((IODataInfo)_mostCommons[key], false);
                                tempMostCommon.Add(key,null);
                            }
                        }
                        foreach (Object key in tempMostCommon.Keys)
                        {
                            _mostCommons.Remove(key);
                        }
                    }
                    _cmdBar.Menu.MenuItems[3].Enabled = false; // Disable the button "Apply".

                    // Create a TafReflectionMessage and send it to the TafReflector
                    TafReflectionMessage msg = new TafReflectionMessage("IO_MOST_COMMON",
                                                                        "CHANGED");
                    TafReflector.SendTafReflectorMessage(msg);
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHelp.HandleException(this, "_onApplyClick", ex);
            }
        }
        #endregion

        #region COMPONENT DESIGNER GENERATED CODE
        /// <summary>
        /// Setup all controls
        /// </summary>
        private void _setupControls()
        {
            try
            {
                _cmdBar = new CommandBar();
                _cmdBar.Menu = new MainMenu();
                _cmdBar.Location = new System.Drawing.Point(0, (Height - _cmdBar.Height));
                this.Controls.Add(_cmdBar);

                _tbPgHeading = new TpsCtrlTbPgDlgHeading();
                this.Controls.Add(_tbPgHeading);

                _listView = new Tps.Windows.Forms.ListView();
                _listView.Size = new System.Drawing.Size(this.Width, (this.Height - _tbPgHeading.Height - _cmdBar.Height));
                _listView.Location = new System.Drawing.Point(0, (_tbPgHeading.Height));
                _listView.View = System.Windows.Forms.View.Details;
                _listView.ForeColor = System.Drawing.Color.Green;
                _listView.ItemHeigth = 24;
                _listView.Font = TpsFont.Font11b;
                _listView.ShowSelection = true;
                _listView.ShowNumberOfItems = true;
                this.Controls.Add(_listView);

                Int32 width = _listView.Width / 2;
                _listView.Columns.Add(_tpsRM.GetString("VIEWIO_TXT_PREFCLMN1"), width, HorizontalAlignment.Left);
                _listView.Columns.Add(_tpsRM.GetString("VIEWIO_TXT_PREFCLMN2"), width, HorizontalAlignment.Left);
                _listView.CheckBoxes = true;
                _listView.MultiSelect = true;
                _listView.ShowSelection = false;

                _checkedSignals = new ListView();
                _allSignals = new ListView();

                /// Copy the _listView content into the ListViews used in the Preferences.
                for (int i = 0; i < _listView.Items.Count; i++)
                {
                    _checkedSignals.Items.Add(_listView.Items[i]);
                    _allSignals.Items.Add(_listView.Items[i]);
                }

                // Check for UASViewLevel.
                TpsFPSystemSettings uasSettings = new TpsFPSystemSettings(String.Empty);
                _uasViewLevel = uasSettings.GetProperty("UASViewLevel", "level");

                using (Controller controller = new Controller())
                {
                    // A null grant means the user lacks configuration-write rights and gets the
                    // access-denied handlers below.
                    _grantCFG = controller.CheckUASRights("UAS_CFG_WRITE");
                }
                // Setup the command bar.
                {
                    MenuItem allButton = new MenuItem();
                    allButton.Text = _tpsRM.GetString("VIEWIO_TXT_PREFCMDALL");
                    {
                        MenuItem noneButton = new MenuItem();
                        noneButton.Text = _tpsRM.GetString("VIEWIO_TXT_PREFCMDNONE");
                        {
                            MenuItem resultButton = new MenuItem();
                            resultButton.Text = _tpsRM.GetString("VIEWIO_TXT_PREFCMDRESULT");
                            {
                                MenuItem applyButton = new MenuItem();
                                applyButton.Text = _tpsRM.GetString("COMMON_TXT_APPLY");
                                applyButton.Enabled = false;
                                {
                                    MenuItem closeButton = new MenuItem();
                                    closeButton.Text = _tpsRM.GetString("COMMON_TXT_CLOSE");
                                    closeButton.Click += new EventHandler(_onCloseClick);
									// Without the configuration-write grant, the bar still gets
									// four items so that the indices 0 to 3 used elsewhere stay
									// valid; the Close item is always added last at index 4.
									if (_grantCFG == null)
									{
										if (_uasViewLevel.Equals(UASViewLevelTypes.READANDWRITE.ToString()))
										{
											_cmdBar.Menu.MenuItems.Add(allButton);
											_cmdBar.Menu.MenuItems.Add(noneButton);
											_cmdBar.Menu.MenuItems.Add(resultButton);
											// The Apply item has no text and no handler here; it
											// is added only to keep index 3 occupied.
											applyButton.Text = "";
											_cmdBar.Menu.MenuItems.Add(applyButton);
											allButton.Click += new EventHandler(uas_click);
											noneButton.Click += new EventHandler(uas_click);
											resultButton.Click += new EventHandler(uas_click);
											_listView.ItemActivate += new EventHandler(uas_click_item);
										}
										else
										{
											_listView.Enabled = false;
											allButton.Text = "";
											_cmdBar.Menu.MenuItems.Add(allButton);
											noneButton.Text = "";
											_cmdBar.Menu.MenuItems.Add(noneButton);
											resultButton.Text = "";
											_cmdBar.Menu.MenuItems.Add(resultButton);
											applyButton.Text = "";
											_cmdBar.Menu.MenuItems.Add(applyButton);
										}
									}
									else
									{
										allButton.Click += new EventHandler(this._onAllClick);
										_cmdBar.Menu.MenuItems.Add(allButton);
										noneButton.Click += new EventHandler(this._onNoneClick);
										_cmdBar.Menu.MenuItems.Add(noneButton);
										resultButton.Click += new EventHandler(this._onResultClick);
										_cmdBar.Menu.MenuItems.Add(resultButton);
										applyButton.Click += new EventHandler(this._onApplyClick);
										_cmdBar.Menu.MenuItems.Add(applyButton);
										_listView.ItemActivate += new EventHandler(this._onItemClick);
									}

                                    _cmdBar.Menu.MenuItems.Add(closeButton);

                                    _tbPgHeading.TitleLabel = _tpsRM.GetString("VIEWIO_TXT_PREFTITLELABEL");
                                    _tbPgHeading.TitleText = String.Empty;
                                    _tbPgHeading.Instruction = _tpsRM.GetString("VIEWIO_TXT_PREFINTSRUCTION");
                                    _tbPgHeading.BottomRightCornerText = String.Empty;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHelp.GenerateException(this, "_setupControls", ex);
            }
        }

        /// <summary>
        /// Called when the Tab page gets activated.
        /// </summary>
        public override void TabPageActivate()
        {
            this._listView.Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (!this.IsDisposed)
                {
                    if (disposing)
                    {
                        DclConsole.WriteLine("Dispose: TpsCtrlIOPreferences");
                        // Only an IOSystem created by this control is disposed; a passed-in one
                        // belongs to the caller.
                        if (_bDclIOCreatedLocally)
                        {
                            if (_dclIO != null)
                            {
                                _dclIO.Dispose();
                            }
                            _dclIO = null;
                        }
                        if (_allSignals != null)
                        {
                            _allSignals.Dispose();
                        }
                        _allSignals = null;
                        if (_checkedSignals != null)
                        {
                            _checkedSignals.Dispose();
                        }
                        _checkedSignals = null;
                        if (_listView != null)
                        {
                            this._listView.Dispose();
                        }
                        _listView = null;
                        if (_tbPgHeading != null)
                        {
                            this._tbPgHeading.Dispose();
                        }
                        _tbPgHeading = null;
                        if (_cmdBar != null)
                        {
                            this._cmdBar.Dispose();
                        }
                        _cmdBar = null;
                    }
                    base.Dispose(disposing);
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHelp.GenerateException(this, "Dispose", ex);
            }
        }

        /// <summary>
        /// The InitializeComponent.
        /// </summary>
        private void InitializeComponent()
        {
            this.Size = new System.Drawing.Size(640, 325);
        }
        #endregion
    }
}
