/*
 * Shows a dialog with one tab page that hosts the IO preferences control, and loads that control's
 * data on a thread-pool thread while a progress window covers the panel. The constructor builds
 * the progress window and a disabled tab control, then subscribes to the main panel's first Paint.
 * That paint handler creates the IOSystem and the preferences control and queues the background
 * load. When the load ends, the result is marshalled back to the UI thread, which enables and
 * activates the page, removes the progress window and re-enables the TAF close button. Activate
 * and Deactivate forward to the current page only after the load has finished.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

using DRAVEVIO.Robotics.GTPU.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Taf.Base;
using DRAVEVIO.Robotics.WinCore.TPAppFwkRuntime;

using DRAVEVIO.Robotics.Dcl;
using DRAVEVIO.Robotics.Dcl.IOSystem;

using DRAVEVIO.Robotics.Tps;
using DRAVEVIO.Robotics.Tps.Controls;
using DRAVEVIO.Robotics.Tps.Resources;

namespace DRAVEVIO.Robotics.Tps.ControlPanel
{
    [TacAttribute(TacContainerType.Dialog)]
    [TacControlPanelInfoAttribute("VIEWCPIO_TXT_TITLE", "VIEWCPIO_TXT_DESCRIPTION", "TpsControlPanelIO.dll",
        "DRAVEVIO.Robotics.Tps.ControlPanel.TpsControlPanelIO",
        ImagePath = "tpu-IOConfig32.png")]
    public class TpsControlPanelIO : GTPUMasterDialog, ITacSetup, ITacActivation
    {
        /// <summary>
        /// Created in _onPainted rather than the constructor; it is disposed and nulled in Dispose.
        /// </summary>
        private IOSystem _dclIO;
        private TpsResourceManager _tpsRM;

        private DRAVEVIO.Robotics.Tps.Windows.Forms.TabControl _tabCtrl;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TabPage _tabIOPref;
        private TpsCtrlIOPreferences _ctrlIOPreferences;
        /// <summary>
        /// Covers the panel until the background load finishes; it is nulled after removal, so
        /// Dispose then skips it.
        /// </summary>
        private TpsCtrlProgressWnd _prgWnd;

        private string _bgLoadingString;
        private string _tabPrefString;

        /// <summary>
        /// Starts at 0, the index of the only tab page.
        /// </summary>
        private int _curTabIndex;
        private int _prevTabIndex = -1;

        /// <summary>
        /// Indexed by tab index, so each tab page needs a slot here. Slot 0 is filled in
        /// _createIOControls; adding a tab without growing the array makes _onTabPageChanged index
        /// out of range.
        /// </summary>
        private TpsCtrlTbPgDlg[] _tbPageCtrls;

        // Constructor
        public TpsControlPanelIO()
        {
            try
            {
                _tpsRM = new TpsResourceManager();
                _tbPageCtrls = new TpsCtrlTbPgDlg[1];
                _bgLoadingString = _tpsRM.GetString("VIEWIO_TXT_BGLOADING");
                _tabPrefString = _tpsRM.GetString("VIEWIO_TXT_TABPREF");

                Icon = _tpsRM.GetImage("tpu-IOConfig16.png");

                // InitializeComponent is empty, so the Width and Height used below are the
                // dialog's size as it stands at this point.
                InitializeComponent();

                _prgWnd = new TpsCtrlProgressWnd();
                _prgWnd.Text = _tpsRM.GetString("VIEWIO_TXT_ATTRCAPTION");
                _prgWnd.ActionText = _tpsRM.GetString("VIEWIO_TXT_BGLOADCFG");
                _prgWnd.WaitText = _tpsRM.GetString("VIEWCAL_TXT_PROGRESSWND_WAIT");
                // Centers the progress window in the dialog. For example, a width of 640 and a
                // window width of 400 give x = (640 - 400) / 2 = 120.
                _prgWnd.Location = new System.Drawing.Point(
                    (Width - _prgWnd.Width) / 2, (Height - _prgWnd.Height) / 2);
                this.MainPanel.Controls.Add(_prgWnd);

                // Besides building the tabs, this hooks the first Paint, which drives the rest of
                // the load.
                _createTabControl();
            }
            catch (GeneralException gex) { ExceptionHelp.ReThrowException(this, "TpsControlPanelIO", gex); }
            catch (Exception ex) { ExceptionHelp.GenerateException(this, "TpsControlPanelIO", ex); }
        }

        #region event h a n d l e r s 

        private void _onClose(object sender, EventArgs e)
        {
            // Routes the preferences control's OnClose event to the dialog's own OnClosed.
            try { this.OnClosed(e); }
            catch (Exception ex) { ExceptionHelp.HandleException(this, "_onClose", ex); }
        }

        private void _onPainted(object sender, PaintEventArgs pe)
        {
            try
            {
                // Unhooked first so the load runs once; without this, every repaint would create a
                // new IOSystem and queue another load.
                this.MainPanel.Paint -= new PaintEventHandler(_onPainted);

                _dclIO = new IOSystem();
                _createIOControls();

                _startBackgroundLoadThread();
            }
            catch (Exception ex) { ExceptionHelp.HandleException(this, "_onPainted", ex); }
        }

        private void _onTabPageChanged(object sender, EventArgs e)
        {
            try
            {
                // Both indexes come from _tabCtrl, so both must be valid slots in _tbPageCtrls.
                _prevTabIndex = _curTabIndex;
                _curTabIndex = _tabCtrl.SelectedIndex;

                _tbPageCtrls[_prevTabIndex].TabPageDeActivate();
                _tbPageCtrls[_curTabIndex].TabPageActivate();
            }
            catch (Exception ex) { ExceptionHelp.HandleException(this, "_onTabPageChanged", ex); }
        }

        #endregion

        #region F u n c t i o n s
        
        #region Load of IO prefences page in background.

        private void _startBackgroundLoadThread()
        {
            try
            {
                // Set only in _createIOControls, after the preferences control is created.
                if (_bStartBackgroundLoad)
                {
                    // The panel was loaded by TAF and the close button now
                    // needs to be deactivated during the background load.
                    TafReflector.DecactivateTafCloseButton();

                    // The close button stays disabled until the finally block of
                    // _onBackgroundLoadFinish runs on the UI thread.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(_backgroundLoad));
                }
            }
            catch (Exception ex) { ExceptionHelp.GenerateException(this, "_startBackgroundLoadThread", ex); }
        }

        private void _backgroundLoad(object initData)
        {
            try
            {
                // Load io preferences ctrl in the background.
                ITpsViewIoBackgroundLoading iLoad = _ctrlIOPreferences as ITpsViewIoBackgroundLoading;
                // The as-cast gives null when the control lacks the background-loading interface;
                // the load and the finish callback are then both skipped.
                if (iLoad != null)
                {
                    // Load io system in the background and build tree, but don't activate.
                    iLoad.BackgroundLoad();

                    //we are not allowed to use _prgWnd because it was loaded from different thread
                    base.Invoke(new EventHandler(_onBackgroundLoadFinish), new object[] { _ctrlIOPreferences, new EventArgs() });
                }
                // Activate and Deactivate act on the page only once this is true.
                _bPagesCreated = true;
            }
            catch (GeneralException gex) { ExceptionHelp.ReThrowException(this, "_backgroundLoad", gex); }
            catch (Exception ex) { ExceptionHelp.GenerateException(this, "_backgroundLoad", ex); }
        }

        private void _onBackgroundLoadFinish(object sender, EventArgs e)
        {
            try
            {
                // The sender is the preferences control passed in by the Invoke call in
                // _backgroundLoad.
                if (sender is TpsCtrlIOPreferences)
                {
                    // Prefences page is loaded and now ready to activate.
                    _tabIOPref.Text = _tabPrefString;
                    _tabCtrl.TabPages[0].Enabled = true;
                    // Counts the background-loaded pages that are ready; the check below compares
                    // it with 1, the number of such pages.
                    _nNbrOfCtrlsReady++;

                    _ctrlIOPreferences.TabPageActivate();
                }

                // All controls are loaded and IO System is available.

                if (_nNbrOfCtrlsReady == 1)
                {
                    // Runs once, when the count reaches 1. Nulling the field keeps Dispose from
                    // disposing the window a second time.
                    this.MainPanel.Controls.Remove(_prgWnd);
                    if (_prgWnd != null) _prgWnd.Dispose();
                    _prgWnd = null;
                    // The tab control has been disabled since _createTabControl.
                    _tabCtrl.Enabled = true;
                }
            }
            catch (GeneralException gex) { ExceptionHelp.ReThrowException(this, "_onBackgroundLoadFinish", gex); }
            catch (Exception ex) { ExceptionHelp.GenerateException(this, "_onBackgroundLoadFinish", ex); }
            finally
            {
                // The panel was loaded by TAF and the close button now
                // needs to be reactivated when the background load is done.
                TafReflector.ActivateTafCloseButton();
            }
        }

        #endregion Load of IO prefences page in background.

        /// <summary>
        /// The standard fixed-point format with one decimal place; for example, 3.14159 formats as
        /// "3.1".
        /// </summary>
        internal static string AnalogSignalFormat { get { return "f1"; } }

        private void _createIOControls()
        {
            try
            {
                _ctrlIOPreferences = new TpsCtrlIOPreferences(_dclIO);
                // The preferences control is the page of _tabIOPref, index 0.
                _tbPageCtrls[0] = _ctrlIOPreferences;
                _ctrlIOPreferences.Height = this.MainPanel.Height - 40;
                // Lets the preferences control close the whole dialog through _onClose.
                _ctrlIOPreferences.OnClose += new EventHandler(_onClose);
                _tabIOPref.Controls.Add(_ctrlIOPreferences);
                if (_ctrlIOPreferences != null)
                {
                    _bStartBackgroundLoad = true;
                    // The tab shows the loading text and stays disabled until
                    // _onBackgroundLoadFinish restores _tabPrefString and enables it.
                    _tabIOPref.Text = _bgLoadingString;
                    _tabIOPref.Enabled = false;
                }
                // Keeps the progress window above the tab control, which was added to MainPanel
                // after it.
                _prgWnd.BringToFront();
            }
            catch (GeneralException gex) { ExceptionHelp.ReThrowException(this, "_createIOControls", gex); }
            catch (Exception ex) { ExceptionHelp.GenerateException(this, "_createIOControls", ex); }
        }

        private void _createTabControl()
        {
            try
            {
                _tabCtrl = new DRAVEVIO.Robotics.Tps.Windows.Forms.TabControl();
                _tabCtrl.Size = new Size(base.Width, this.MainPanel.Height);
                _tabCtrl.Location = new System.Drawing.Point(0, -1);
                _tabIOPref = new DRAVEVIO.Robotics.Tps.Windows.Forms.TabPage();
                _tabIOPref.Text = _tabPrefString;
                _tabCtrl.TabPages.Add(_tabIOPref);

                // SelectedIndex is set before the handler is attached, so this initial selection
                // does not call _onTabPageChanged while _tbPageCtrls is still empty.
                _tabCtrl.SelectedIndex = _curTabIndex;

                _tabCtrl.SelectedIndexChanged += new EventHandler(_onTabPageChanged);
                this.MainPanel.Controls.Add(_tabCtrl);

                // The first paint of the main panel starts _onPainted, which creates the IO
                // controls and starts the load.
                this.MainPanel.Paint += new PaintEventHandler(_onPainted);

                // Stays disabled until _onBackgroundLoadFinish enables it.
                _tabCtrl.Enabled = false;
            }
            catch (Exception ex) { ExceptionHelp.GenerateException(this, "_createTabControl", ex); }
        }

        #endregion

        #region F i e l d s
        /// <summary>
        /// Gates _startBackgroundLoadThread; it is set in _createIOControls.
        /// </summary>
        private bool _bStartBackgroundLoad;
        /// <summary>
        /// Written on the worker thread in _backgroundLoad and read in Activate and Deactivate.
        /// </summary>
        private bool _bPagesCreated;                // Pages to be created in background are ready.
        private int _nNbrOfCtrlsReady;          // Nbr is only for pages to be created in background
        #endregion

        #region Methods
        /// <summary>
        /// Releases all resources used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // The IsDisposed guard makes a second Dispose call do nothing.
                if (!IsDisposed)
                {
                    if (disposing)
                    {
                        DclConsole.WriteLine("Dispose: TpsViewIO");
                        // The IOSystem exists only if the first paint happened, which is why it is
                        // null-checked here.
                        if (_dclIO != null) _dclIO.Dispose();
                        _dclIO = null;

                        if (_prgWnd != null) _prgWnd.Dispose();
                        _prgWnd = null;
                    }
                    // The base class is disposed for both values of disposing.
                    base.Dispose(disposing);
                }
            }
            catch (GeneralException gex) { ExceptionHelp.ReThrowException(this, "Dispose", gex); }
            catch (Exception ex) { ExceptionHelp.GenerateException(this, "Dispose", ex); }
        }

        /// <summary>
        /// Activate the ControlPanel
        /// </summary>
        public void Activate()
        {
            // Before the background load completes there is no loaded page to activate, so the
            // call is skipped.
            if (_bPagesCreated)
            {
                _tbPageCtrls[_curTabIndex].TabPageActivate();
            }
        }

        /// <summary>
        /// Deactivate the ControlPanel
        /// </summary>
        public void Deactivate()
        {
            if (_bPagesCreated)
            {
                // Uses the same flag as Activate, so a deactivation before loading finishes has no
                // effect.
                _tbPageCtrls[_curTabIndex].TabPageDeActivate();
            }
        }

        /// <summary>
        /// Uninstall the ControlPanel
        /// </summary>
        public void Uninstall()
        {
        }

        /// <summary>
        /// Install the ControlPanel
        /// </summary>
        /// <param name="tafSite"></param>
        /// <param name="initData"></param>
        /// <returns></returns>
        public bool Install(object tafSite, object initData)
        {
            // Reports success without doing any setup; all setup happens in the constructor and on
            // the first paint.
            return true;
        }
        #endregion Methods

        #region InitializeComponent

        private void InitializeComponent()
        {
        }

        #endregion
    }
}
