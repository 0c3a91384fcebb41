/*
 * Lists assets found by RFID reads in a sortable, searchable list, and lets the user send checked
 * ones to a work step, delete them from the list, or write them to an export table. The
 * constructor opens the reader and starts two timers. TagReported decodes each report into a
 * 22-character ID and buffers it in listTagIDReading. The 500 ms timer looks new IDs up in the
 * local SQLite files and appends matching rows to listTagRead, and the 1000 ms timer restarts
 * inventory when reports stop arriving. btnnextname picks the button face, the tagProc lookup
 * filter and what the next step does. Other screens are shown by swapping the Content of the login
 * page held by the parent dialog.
 */
using Bluebird.Rfid.WinRTCom.CS;
using Bluebird.Rfid.WinRTCom.CS.Event;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.ApplicationModel.Core;
using Windows.Foundation;
using Windows.Foundation.Metadata;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Navigation;
using Windows.UI.Xaml.Shapes;
using System.Threading;

namespace RFIDIM_Mobile
{
    public sealed partial class OBVALIA_List_CE : Page
    {
        /// <summary>
        /// Sub-pages created on demand by the tap handlers; each field keeps only the most recent
        /// instance, which is passed this page and shown by replacing the host's Content.
        /// </summary>
        OBVALIA_Dept_CE obvalia_Dept_CE;
        OBVALIA_Next_BYCB obvalia_Next_BYCB;
        OBVALIA_Next_EDYC obvalia_Next_EDYC;
        OBVALIA_Next_BYGJ obvalia_Next_BYGJ;
        OBVALIA_Option obvalia_Option;
        OBVALIA_ItemDetail obvalia_ItemDetail;
        /// <summary>
        /// Set when a long press shows the tooltip grid, and cleared by MainPage_Tapped when it
        /// hides it again.
        /// </summary>
        bool isView_Tooltip = false;
        List<OBVALIA_Login.TagReadInfo> listSearchTagRead;

        /// <summary>
        /// btnnextname is the mode code given to the constructor and drives both the Loaded and
        /// BrdNext_Tapped switches; tagProc is the second format argument of SQL_READ_LIST2 and
        /// stays null for a code no case handles.
        /// </summary>
        string btnnextname, tagProc;
        public bool isCheckSelectAll = false;
        /// <summary>
        /// isSound lets one tag sound play until MediaEnded; isSaveTagItem and isSourceSetting keep
        /// a second decode or lookup from starting while one runs; isCheckTrigger means inventory
        /// is running; isCheckInsert blocks most actions from InsertWorkDB until the result dialog
        /// is confirmed; isCheckTagData is set by every tag report and cleared by the watchdog
        /// timer.
        /// </summary>
        bool isSound = false, isSaveTagItem = false, isSourceSetting = false, isCheckTrigger = false, isCheckInventory = false, isCheckInsert = false, isCheckTagData = false;

        /// <summary>
        /// Public fields that expose the parent dialog and this page's own controls to the pages
        /// this one creates and passes itself to.
        /// </summary>
        public OBVALIA_Mobile_CEDlg obvalia_Mobile_CEDlg;
        public Border borderTitle;
        public TextBlock textbGunsuCount;
        public TextBox texbItem;
        public TextBlock texbBattery;
        public ListView listProduct;
        public int option1, option2, option3;
        /// <summary>
        /// When true, rows whose department is not among the selected ones are added to the list as
        /// well (in red); when false only rows of selected departments are added.
        /// </summary>
        public bool isOtherDeptCheck = false;
        /// <summary>
        /// Number of IDs added to listTagIDReading since it was last cleared; once it reaches 30
        /// the next decoded report empties the buffer and resets it to 0.
        /// </summary>
        int tagIdCount = 0;

        /// <summary>
        /// Departments picked on the department page; while it is empty, neither the read button
        /// nor the trigger starts a read.
        /// </summary>
        public List<OBVALIA_Login.DeptInfo> listTitleDeptName;
        /// <summary>
        /// Checked rows taken from the search results or the full list by BrdNext_Tapped, after
        /// rows outside the login's departments are dropped.
        /// </summary>
        public List<OBVALIA_Login.TagReadInfo> listSelectedItem;
        /// <summary>
        /// Rows shown in the list; each lookup appends to it, and delete or a finished insert
        /// removes the checked rows.
        /// </summary>
        public ObservableCollection<OBVALIA_Login.TagReadInfo> listTagRead;
        /// <summary>
        /// Tag IDs already looked up, so the 500 ms timer skips them even after listTagIDReading is
        /// cleared; delete empties it so those IDs can be looked up again.
        /// </summary>
        public List<OBVALIA_Mobile_CEDlg.TagReadingInfo> listTagReadSave;
        /// <summary>
        /// Rows that went through InsertWorkDB and wait for the export button, which writes them
        /// and then clears the list.
        /// </summary>
        public List<OBVALIA_Login.TagReadInfo> listExcelSave;
        RfidReaderCs readercs;
        /// <summary>
        /// Result of the most recent per-tag lookup query; it is replaced on every query.
        /// </summary>
        public List<OBVALIA_Login.TagReadInfo> listSaveProductTagID;

        /// <summary>
        /// Buffer of decoded tag IDs filled on the UI thread by TagReported and read by the 500 ms
        /// lookup timer.
        /// </summary>
        public List<OBVALIA_Mobile_CEDlg.TagReadingInfo> listTagIDReading;
        /// <summary>
        /// Search result from the text box; when it holds anything, select all, sort and next work
        /// on it instead of listTagRead.
        /// </summary>
        public List<OBVALIA_Login.TagReadInfo> ListFindItem;

        /// <summary>
        /// Thread-pool timers started by the constructor and disposed when the page is closed;
        /// their callbacks use the dispatcher for UI and list work.
        /// </summary>
        Timer thread_LoadItemSource, thread_InventoryCheck;

        /// <summary>
        /// Header tapped last and the direction flag it produced, used to alternate descending and
        /// ascending order when the same header is tapped again.
        /// </summary>
        GridViewHeaderItem _lastHeaderClicked;
        bool _lastDirection;

        public OBVALIA_List_CE()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Stores the mode code and the parent, copies the battery text, creates every list, then
        /// opens the reader and starts the timers, so everything the callbacks use exists before
        /// the first event or tick.
        /// </summary>
        public OBVALIA_List_CE(string inputCode, string inputName, OBVALIA_Mobile_CEDlg inputCEDlg) : this()
        {
            btnnextname = inputCode;
            txbTopName.Text = inputName;
            obvalia_Mobile_CEDlg = inputCEDlg;
            txbBattery.Text = inputCEDlg.texbBattery.Text;

            borderTitle = brdTitle;
            textbGunsuCount = txbGunsuCount;
            texbItem = txbItem;
            texbBattery = txbBattery;
            listProduct = lstProduct;

            listTitleDeptName = new List<OBVALIA_Login.DeptInfo>();
            listSelectedItem = new List<OBVALIA_Login.TagReadInfo>();
            listTagRead = new ObservableCollection<OBVALIA_Login.TagReadInfo>();
            listTagReadSave = new List<OBVALIA_Mobile_CEDlg.TagReadingInfo>();
            listExcelSave = new List<OBVALIA_Login.TagReadInfo>();
            listSaveProductTagID = new List<OBVALIA_Login.TagReadInfo>();
            listTagIDReading = new List<OBVALIA_Mobile_CEDlg.TagReadingInfo>();
            ListFindItem = new List<OBVALIA_Login.TagReadInfo>();

            // Handlers are attached before RFOpen and SD_Connect, so status events raised while
            // connecting reach this page.
            readercs = new RfidReaderCs();
            readercs.TagReported += readercs_TagReported;
            readercs.TriggerStatusChanged += readercs_TriggerStatusChanged;
            readercs.ConnectionStatusChanged += readercs_ConnectionStatusChanged;
            readercs.SledConnectionStatusChanged += readercs_SledConnectionStatusChanged;
            readercs.BatteryStatusChecked += readercs_BatteryStatusChecked;
            RFOpen();
            readercs.SD_Connect();

            // First lookup tick after 500 ms and then every 500 ms; first watchdog tick after 1000
            // ms and then every second.
            thread_LoadItemSource = new Timer(ItemsSourceSettingAsync, null, 500, 500);
            thread_InventoryCheck = new Timer(InventoryStartAndStop, null, 1000, 1000);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Fills the next button's content, label and image for the mode and sets tagProc; a code
        /// that matches no case leaves the default button face and tagProc null.
        /// </summary>
        private void OBVALIA_List_CE_Loaded(object sender, RoutedEventArgs e)
        {
            Image img = Define.FindChild<Image>(btnNext, "imgNext");
            TextBlock text = Define.FindChild<TextBlock>(btnNext, "txtNext");
            switch (btnnextname)
            {
                case "CDGS":
                    btnNext.Content = "취득검수";
                    text.Text = "취득검수";
                    img.Source = new BitmapImage(new Uri(this.BaseUri, "Image/OBVALIA_List/list_cdgs.png"));
                    // tagProc holds two quoted values, for example '05', '23' for EDYC and BYGJ,
                    // inserted as the second argument of SQL_READ_LIST2 during lookups.
                    tagProc = "'03', '03'";
                    break;
                case "ISWI":
                    btnNext.Content = "인수확인";
                    text.Text = "인수확인";
                    img.Source = new BitmapImage(new Uri(this.BaseUri, "Image/OBVALIA_List/list_iswi.png"));
                    tagProc = "'21', '21'";
                    break;
                case "EDYC":
                    btnNext.Content = "다음";
                    text.Text = "다음";
                    img.Source = new BitmapImage(new Uri(this.BaseUri, "Image/next.png"));
                    tagProc = "'05', '23'";
                    break;
                case "BYGJ":
                    btnNext.Content = "다음";
                    text.Text = "다음";
                    img.Source = new BitmapImage(new Uri(this.BaseUri, "Image/next.png"));
                    tagProc = "'05', '23'";
                    break;
                case "BYCB":
                    btnNext.Content = "다음";
                    text.Text = "다음";
                    img.Source = new BitmapImage(new Uri(this.BaseUri, "Image/next.png"));
                    tagProc = "'31', '31'";
                    break;
            }
        }

        /// <summary>
        /// While an insert is pending the tap does nothing; otherwise the close confirmation is
        /// shown.
        /// </summary>
        private async void BrdEnd_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isCheckInsert)
            {

            }
            else
            {
                ProgramClose();
            }
        }

        /// <summary>
        /// Asks for confirmation, and on the first command shuts the reader down and shows the
        /// parent dialog again; the second command only closes the dialog.
        /// </summary>
        private async void ProgramClose()
        {
            var md = new MessageDialog("현재창을 종료합니다.");
            md.Commands.Clear();
            md.Commands.Add(new UICommand { Label = "확인", Id = 0 });
            md.Commands.Add(new UICommand { Label = "취소", Id = 1 });
            var res = await md.ShowAsync();

            if ((int)res.Id == 0)
            {

                // Timers are disposed first so no further lookup or inventory-restart ticks are
                // scheduled while the reader is being closed.
                thread_LoadItemSource.Dispose();
                thread_InventoryCheck.Dispose();
                // Inventory is stopped only when a read is running; each step is followed by a 0.2
                // s pause before the sled is disconnected and RFID is closed.
                if (isCheckTrigger)
                {
                    InventoryStop();
                    await Task.Delay(TimeSpan.FromSeconds(.2));
                    SDDisconnect();
                    await Task.Delay(TimeSpan.FromSeconds(.2));
                    RFClose();
                }
                else
                {
                    SDDisconnect();
                    await Task.Delay(TimeSpan.FromSeconds(.2));
                    RFClose();
                }
                isCheckTrigger = false;
                // Only the tag and trigger handlers are detached; the connection and battery
                // handlers stay attached to readercs.
                readercs.TagReported -= readercs_TagReported;
                readercs.TriggerStatusChanged -= readercs_TriggerStatusChanged;

                // Before switching back, the database files are copied, and the parent's sync
                // count and battery text are refreshed from this page.
                this.obvalia_Mobile_CEDlg.obvalia_Login.DBFileCopy_ToPicture();
                this.obvalia_Mobile_CEDlg.textCount.Text = obvalia_Mobile_CEDlg.GetSyncCount();
                this.obvalia_Mobile_CEDlg.texbBattery.Text = this.txbBattery.Text;
                obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
                obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_Mobile_CEDlg;
            }
            if ((int)res.Id == 1)
            {

            }
        }

        /// <summary>
        /// Department choice is blocked while reading or inserting; the department page gets the
        /// name text block and this page so it can fill listTitleDeptName.
        /// </summary>
        private void BrdDeptChoice_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isCheckTrigger)
                return;
            if (isCheckInsert)
                return;

            obvalia_Dept_CE = new OBVALIA_Dept_CE(txbDeptName, this);
            obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
            obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_Dept_CE;
        }

        /// <summary>
        /// Builds the checked selection, drops rows the user's departments do not cover, and then
        /// runs the mode's next step.
        /// </summary>
        private void BrdNext_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isCheckInsert)
                return;

            listSelectedItem.Clear();
            // Search results win over the full list, so with an active search only checked rows
            // among the results count.
            if (ListFindItem.Count() > 0)
            {
                listSelectedItem = ListFindItem.Where(w => w.ischecked == true).ToList();
            }
            else if(listTagRead.Count > 0)
            {
                listSelectedItem = listTagRead.Where(w => w.ischecked == true).ToList();
            }


            if (listSelectedItem.Count() < 1)
            {
                var task = MessageBox.Show("선택된 물품이 없습니다.", txbTopName.Text);
                return;
            }

            // Rows whose DEPT_CODE is not in the login's listDeptInfo are unchecked; rows are
            // objects, so the same rows in listTagRead are unchecked too and stay on screen after
            // the insert.
            foreach (var getItem in listSelectedItem)
            {
                if (obvalia_Mobile_CEDlg.obvalia_Login.listDeptInfo.Where(w => w.deptcode == getItem.DEPT_CODE).Count() < 1)
                {
                    getItem.ischecked = false;
                }
            }
            // After this, listSelectedItem holds only rows that are checked and covered; if none
            // remain the user sees the no-permission message and nothing is done.
            listSelectedItem.RemoveAll(w => w.ischecked == false);

            if (listSelectedItem.Count() < 1)
            {
                isCheckSelectAll = false;
                var task = MessageBox.Show("선택한 물품의 부서 권한이 없습니다.", txbTopName.Text);
                return;
            }

            // CDGS and ISWI write to the database directly through StartMessage, while EDYC, BYGJ
            // and BYCB open a next page that receives this page and its selection.
            switch (btnnextname)
            {
                case "CDGS":
                    StartMessage(Define.SQL_CDGS_SET);

                    break;
                case "EDYC":
                    obvalia_Next_EDYC = new OBVALIA_Next_EDYC(this);
                    obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
                    obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_Next_EDYC;
                    break;
                case "ISWI":
                    StartMessage(Define.SQL_ISHI_SET);

                    break;
                case "BYGJ":
                    obvalia_Next_BYGJ = new OBVALIA_Next_BYGJ(this);
                    obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
                    obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_Next_BYGJ;

                    break;
                case "BYCB":
                    obvalia_Next_BYCB = new OBVALIA_Next_BYCB(this);
                    obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
                    obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_Next_BYCB;
                    break;
            }
        }

        /// <summary>
        /// Shows a start dialog with a single confirm command; confirming runs InsertWorkDB with
        /// the given SQL format string.
        /// </summary>
        private async void StartMessage(string getQuery)
        {
            var md = new MessageDialog(txbTopName.Text + " 시작합니다. \n확인버튼을 누르고 잠시만 기다려주세요.", txbTopName.Text);
            md.Commands.Clear();
            md.Commands.Add(new UICommand { Label = "확인", Id = 0 });
            var res = await md.ShowAsync();

            if ((int)res.Id == 0)
            {
                InsertWorkDB(getQuery);
            }
            if ((int)res.Id == 1)
            {

            }
        }

        /// <summary>
        /// Runs the mode's SQL once per selected row; isCheckInsert is set here and cleared only in
        /// ShowMessage, so a second call before that does nothing.
        /// </summary>
        private void InsertWorkDB(string inputDefine)
        {
            if (!isCheckInsert)
            {
                isCheckInsert = true;

                string Path = System.IO.Path.Combine(Define.startupPath_App, "MASTER");
                using (var db = new SQLite.SQLiteConnection(Path))
                {
                    // PDADB is attached to the MASTER connection so the SQL strings can address
                    // tables in both files through one connection.
                    string Attach_PDADB = string.Format("ATTACH '{0}\\PDADB' AS PDADB", Define.startupPath_App);
                    db.Execute(Attach_PDADB);

                    foreach (var getItem in this.listSelectedItem)
                    {
                        // Each processed row is also queued in listExcelSave, so the export button
                        // can later write every row inserted since the last export.
                        this.listExcelSave.Add(getItem);

                        // The format string gets the device MAC address as {0}, the logged-in user
                        // id as {1} and the row's PURC_SNO as {2}.
                        string query = string.Format(inputDefine, Define.MacAdress, OBVALIA_Login.userinfo.id, getItem.PURC_SNO);
                        db.Execute(query);
                    }
   

                }
                ShowMessage();
            }
        }

        /// <summary>
        /// Reports how many rows were processed; confirming removes the still-checked rows from the
        /// list, clears search and selection, rebinds the list, and ends the insert lock.
        /// </summary>
        private async void ShowMessage()
        {
            var md = new MessageDialog(this.listSelectedItem.Count().ToString() + "건의 물품을 " + txbTopName.Text + " 하였습니다. \n(권한이 없는 부서의 물품은 제외됩니다.)", txbTopName.Text);
            md.Commands.Clear();
            md.Commands.Add(new UICommand { Label = "확인", Id = 0 });
            var res = await md.ShowAsync();
            if ((int)res.Id == 0)
            {
                // A copy of the checked rows is taken first, because removing from listTagRead
                // while enumerating it directly would throw.
                List<OBVALIA_Login.TagReadInfo> listDel = listTagRead.Where(w => w.ischecked == true).ToList();
                foreach (var getDel in listDel)
                {
                    this.listTagRead.Remove(getDel);
                }

                isCheckSelectAll = false;
                ListFindItem.Clear();
                txbItem.Text = "";
                // ItemsSource is set to null before listTagRead is set again, so the ListView
                // rebuilds from the current collection; the same pattern is used wherever the list
                // is rebound.
                this.lstProduct.ItemsSource = null;
                this.lstProduct.ItemsSource = listTagRead;
                this.txbGunsuCount.Text = listTagRead.Count.ToString();

                // Clearing the flag here re-enables the buttons and handlers that returned early
                // during the insert.
                this.isCheckInsert = false;
    
            }
            if ((int)res.Id == 1)
            {

            }
        }

        /// <summary>
        /// Opens the option page with this page, blocked while an insert is pending.
        /// </summary>
        private void BrdOption_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isCheckInsert)
                return;

            obvalia_Option = new OBVALIA_Option(this);
            obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
            obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_Option;
        }

        /// <summary>
        /// Counts the checked rows in the full list, not in the search results, and asks before
        /// removing them; with none checked it only shows a message.
        /// </summary>
        private void BrdDelete_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isCheckInsert)
                return;

            int nListCount = listTagRead.Where(w => w.ischecked == true).Count();

            if (nListCount > 0)
            {
                ShowMessageDel(nListCount);
            }
            else
            {
                var task = MessageBox.Show("선택된 물품이 없습니다.", "삭제");
            }
        }

        /// <summary>
        /// The dialog states the count before anything is removed; removal happens only when the
        /// dialog is confirmed.
        /// </summary>
        private async void ShowMessageDel(int nListCount)
        {
            var md = new MessageDialog(nListCount.ToString() + "건의 목록을 삭제 했습니다.", "삭제");
            md.Commands.Clear();
            md.Commands.Add(new UICommand { Label = "확인", Id = 0 });
            var res = await md.ShowAsync();
            if ((int)res.Id == 0)
            {
                List<OBVALIA_Login.TagReadInfo> listDel = listTagRead.Where(w => w.ischecked == true).ToList();
                foreach (var getDel in listDel)
                {
                    this.listTagRead.Remove(getDel);
                }

                // Emptying listTagReadSave lets every tag ID be looked up again, so a deleted row
                // reappears if its tag is read again; rows still listed are skipped by the
                // listTagRead check in the lookup.
                this.listTagReadSave.Clear();
                isCheckSelectAll = false;
                ListFindItem.Clear();
                txbItem.Text = "";
                this.lstProduct.ItemsSource = null;
                this.lstProduct.ItemsSource = listTagRead;
                this.txbGunsuCount.Text = listTagRead.Count.ToString();
            }
            if ((int)res.Id == 1)
            {

            }
        }

        /// <summary>
        /// Writes queued rows to the export table, skipping tags already recorded there, and then
        /// copies the database files and empties the queue.
        /// </summary>
        private void BrdExcel_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isCheckInsert)
                return;

            if (listExcelSave.Count() < 1)
            {
                var task = MessageBox.Show("저장할 물품이 없습니다.", txbTopName.Text);
                return;
            }

            int nCount = 0;
            string Path = System.IO.Path.Combine(Define.startupPath_App, "MASTER");
            using (var db = new SQLite.SQLiteConnection(Path))
            {
                string Attach_PDADB = string.Format("ATTACH '{0}\\PDADB' AS PDADB", Define.startupPath_App);
                db.Execute(Attach_PDADB);

                string query = "select TAG_ID from EXCEL";
                var command = db.CreateCommand(query);
                List<OBVALIA_Login.ExcelTag> findExcel = command.ExecuteQuery<OBVALIA_Login.ExcelTag>();

                foreach (OBVALIA_Login.TagReadInfo getItem in this.listExcelSave)
                {
                    // A row is written only if no stored TAG_ID contains its TAG_ID; for example,
                    // with "X123" stored, a row with TAG_ID "123" is skipped as well.
                    if (findExcel.Where(w => w.TAG_ID.Contains(getItem.TAG_ID)).Count() < 1)
                    {
                        // A row whose insert throws is skipped without a message and is not
                        // counted in nCount.
                        try
                        {
                            query = string.Format(Define.SQL_EXCEL_SET, getItem.PURC_SNO);
                            db.Execute(query);
                            nCount += 1;
                        }
                        catch (Exception ex) { }
                    }
                }
            }
            var task2 = MessageBox.Show(nCount.ToString() + "건의 물품을 저장 했습니다.\n(이전에 저장한 태그 제외)", txbTopName.Text);

            this.obvalia_Mobile_CEDlg.obvalia_Login.DBFileCopy_ToPicture();
            // The queue is cleared even for rows that were skipped or failed, so they are not
            // tried again by the next export.
            this.listExcelSave.Clear();
        }

        /// <summary>
        /// Any tap on the page hides a tooltip opened by a long press.
        /// </summary>
        private void MainPage_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isView_Tooltip)
            {
                grdTooltip.Visibility = Visibility.Collapsed;
                isView_Tooltip = false;
            }
        }

        /// <summary>
        /// A long press shows the tooltip grid with a title and text chosen by the button's
        /// content, or by the Name of a text box or text block; senders of other types do not show
        /// it.
        /// </summary>
        private void Button_Holding(object sender, HoldingRoutedEventArgs e)
        {
            if (sender.GetType() == typeof(Button))
            {
                isView_Tooltip = true;
                grdTooltip.Visibility = Visibility.Visible;

                // Buttons are matched by their content text, so the next button's entry depends on
                // the label Loaded set for the mode.
                if ((sender as Button).Content.ToString() == "읽기")
                {
                    this.txbTitle_Tooltip.Text = "읽기";
                    this.txbContent_Tooltip.Text = "물품의 태그를 읽어옵니다.";
                }
                else if ((sender as Button).Content.ToString() == "취득검수")
                {
                    this.txbTitle_Tooltip.Text = "취득검수";
                    this.txbContent_Tooltip.Text = "물품을 취득검수 합니다.";
                }
                else if ((sender as Button).Content.ToString() == "인수확인")
                {
                    this.txbTitle_Tooltip.Text = "인수확인";
                    this.txbContent_Tooltip.Text = "물품을 인수확인 합니다.";
                }
                else if ((sender as Button).Content.ToString() == "다음")
                {
                    this.txbTitle_Tooltip.Text = "다음";
                    this.txbContent_Tooltip.Text = this.txbTopName.Text + "을 위해 다음 페이지로 이동합니다.";
                }
                else if ((sender as Button).Content.ToString() == "엑셀출력")
                {
                    this.txbTitle_Tooltip.Text = "엑셀출력";
                    this.txbContent_Tooltip.Text = "작업한 내용을 엑셀파일에 저장합니다.";
                }
                else if ((sender as Button).Content.ToString() == "옵션")
                {
                    this.txbTitle_Tooltip.Text = "옵션";
                    this.txbContent_Tooltip.Text = "출력되는 항목을 변경하는 옵션 페이지 입니다.";
                }
                else if ((sender as Button).Content.ToString() == "삭제")
                {
                    this.txbTitle_Tooltip.Text = "삭제";
                    this.txbContent_Tooltip.Text = "선택한 물품을 삭제 합니다.";
                }
                else if ((sender as Button).Content.ToString() == "닫기")
                {
                    this.txbTitle_Tooltip.Text = "닫기";
                    this.txbContent_Tooltip.Text = "이전 화면으로 돌아갑니다.";
                }
                else if ((sender as Button).Content.ToString() == "부서선택")
                {
                    this.txbTitle_Tooltip.Text = "부서선택";
                    this.txbContent_Tooltip.Text = "부서선택 창으로 들어갑니다.";
                }
            }
            else if (sender.GetType() == typeof(TextBox))
            {
                isView_Tooltip = true;
                grdTooltip.Visibility = Visibility.Visible;

                if ((sender as TextBox).Name == "txbItem")
                {
                    this.txbTitle_Tooltip.Text = "물품검색";
                    this.txbContent_Tooltip.Text = "검색할 물품을 입력하세요.";
                }
                else if ((sender as TextBox).Name == "txbItemSpec")
                {
                    this.txbTitle_Tooltip.Text = "소분류";
                    this.txbContent_Tooltip.Text = "태그 분류번호의 뒤에 8자리 숫자를 입력하는 곳입니다.";
                }
            }
            else if (sender.GetType() == typeof(TextBlock))
            {
                isView_Tooltip = true;
                grdTooltip.Visibility = Visibility.Visible;

                if ((sender as TextBlock).Name == "txtSelectAll")
                {
                    this.txbTitle_Tooltip.Text = "전체선택";
                    this.txbContent_Tooltip.Text = "전체 물품을 선택 및 해제 합니다.";
                }
                else if ((sender as TextBlock).Name == "txbDeptName")
                {
                    // The department list is shown only when more than one department is selected;
                    // for one or none the grid appears with the texts it held before.
                    if (this.listTitleDeptName.Count() > 1)
                    {
                        this.txbTitle_Tooltip.Text = "선택한 부서";

                        string getTxb = "";
                        foreach (var getDept in listTitleDeptName)
                        {
                            getTxb += getDept.deptname + "\n";
                        }
                        // Drops the final line break; for departments "A" and "B" the built text
                        // "A\nB\n" becomes "A\nB".
                        this.txbContent_Tooltip.Text = getTxb.Substring(0, getTxb.Length-1);
                    }
                }
            }
        }

        /// <summary>
        /// Toggles isCheckSelectAll and checks or unchecks every row of the search results if any,
        /// otherwise every row of listTagRead; nothing happens while reading, while inserting, or
        /// with an empty or unbound list.
        /// </summary>
        private void BrdSelectAll_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isCheckTrigger)
                return;
            if (isCheckInsert)
                return;
            if (listTagRead == null || listTagRead.Count() == 0)
                return;
            if (this.lstProduct.ItemsSource == null)
                return;

            if (!isCheckSelectAll)
            {
                isCheckSelectAll = true;
                if (ListFindItem.Count() > 0)
                {
                    ListFindItem.Where(w => w.ischecked == false).ToList().ForEach(w => w.ischecked = true);
                }
                else if(listTagRead.Count > 0)
                {
                    listTagRead.Where(w => w.ischecked == false).ToList().ForEach(w => w.ischecked = true);
                }
            }
            else
            {
                isCheckSelectAll = false;
                if (ListFindItem.Count() > 0)
                {
                    ListFindItem.Where(w => w.ischecked == true).ToList().ForEach(w => w.ischecked = false);
                }
                else if(listTagRead.Count > 0)
                {
                    listTagRead.Where(w => w.ischecked == true).ToList().ForEach(w => w.ischecked = false);
                }
            }
        }

        /// <summary>
        /// Sorts the shown rows by the column named by the tapped header's content, using search
        /// results if any and listTagRead otherwise.
        /// </summary>
        private void GrdHeaderItemSort_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isCheckTrigger)
                return;
            if (isCheckInsert)
                return;

            var headerClicked = sender as GridViewHeaderItem;
            if (this.lstProduct.ItemsSource == null)
                return;

            if (headerClicked != null)
            {
                // True only when the same header is tapped again after a descending sort; first
                // tap gives false (descending), second gives true (ascending), third gives false
                // again.
                var currentDirection = (headerClicked == _lastHeaderClicked && _lastDirection == false);

                switch (headerClicked.Content.ToString())
                {
                    case "물품명":                      
                        if (!currentDirection)
                        {
                            // The sorted result is a new List bound to the ListView; listTagRead
                            // keeps its order, so later rebinds to it show the unsorted order
                            // again.
                            this.lstProduct.ItemsSource = null;
                            if (ListFindItem.Count() > 0)
                            {
                                this.lstProduct.ItemsSource = ListFindItem.OrderByDescending(x => x.ATCL_SIZ_NM).ToList();
                            }
                            else
                            {
                                this.lstProduct.ItemsSource = listTagRead.OrderByDescending(x => x.ATCL_SIZ_NM).ToList();
                            }
                        }
                        else
                        {
                            this.lstProduct.ItemsSource = null;
                            if (ListFindItem.Count() > 0)
                            {
                                this.lstProduct.ItemsSource = ListFindItem.OrderBy(x => x.ATCL_SIZ_NM).ToList();
                            }
                            else
                            {
                                this.lstProduct.ItemsSource = listTagRead.OrderBy(x => x.ATCL_SIZ_NM).ToList();
                            }
                        }
                        break;
                    case "규격명":
                        if (!currentDirection)
                        {
                            this.lstProduct.ItemsSource = null;

                            if (ListFindItem.Count() > 0)
                            {
                                this.lstProduct.ItemsSource = ListFindItem.OrderByDescending(x => x.ATCL_CAT_NM).ToList();
                            }
                            else
                            {
                                this.lstProduct.ItemsSource = listTagRead.OrderByDescending(x => x.ATCL_CAT_NM).ToList();
                            }
                        }
                        else
                        {
                            this.lstProduct.ItemsSource = null;

                            if (ListFindItem.Count() > 0)
                            {
                                this.lstProduct.ItemsSource = ListFindItem.OrderBy(x => x.ATCL_CAT_NM).ToList();
                            }
                            else
                            {
                                this.lstProduct.ItemsSource = listTagRead.OrderBy(x => x.ATCL_CAT_NM).ToList();
                            }
                        }
                        break;
                    case "구입일련번호":
                        if (!currentDirection)
                        {
                            this.lstProduct.ItemsSource = null;

                            if (ListFindItem.Count() > 0)
                            {
                                this.lstProduct.ItemsSource = ListFindItem.OrderByDescending(x => x.PURC_SNO).ToList();
                            }
                            else
                            {
                                this.lstProduct.ItemsSource = listTagRead.OrderByDescending(x => x.PURC_SNO).ToList();
                            }
                        }
                        else
                        {
                            this.lstProduct.ItemsSource = null;

                            if (ListFindItem.Count() > 0)
                            {
                                this.lstProduct.ItemsSource = ListFindItem.OrderBy(x => x.PURC_SNO).ToList();
                            }
                            else
                            {
                                this.lstProduct.ItemsSource = listTagRead.OrderBy(x => x.PURC_SNO).ToList();
                            }
                        }
                        break;
                    case "구입일자":
                        if (!currentDirection)
                        {
                            this.lstProduct.ItemsSource = null;

                            if (ListFindItem.Count() > 0)
                            {
                                this.lstProduct.ItemsSource = ListFindItem.OrderByDescending(x => x.PURC_YMD).ToList();
                            }
                            else
                            {
                                this.lstProduct.ItemsSource = listTagRead.OrderByDescending(x => x.PURC_YMD).ToList();
                            }
                        }
                        else
                        {
                            this.lstProduct.ItemsSource = null;
                            if (ListFindItem.Count() > 0)
                            {
                                this.lstProduct.ItemsSource = ListFindItem.OrderBy(x => x.PURC_YMD).ToList();
                            }
                            else
                            {
                                this.lstProduct.ItemsSource = listTagRead.OrderBy(x => x.PURC_YMD).ToList();
                            }
                        }
                        break;
                    case "취득구분":
                        if (!currentDirection)
                        {
                            this.lstProduct.ItemsSource = null;

                            if (ListFindItem.Count() > 0)
                            {
                                this.lstProduct.ItemsSource = ListFindItem.OrderByDescending(x => x.CODE_CTN).ToList();
                            }
                            else
                            {
                                this.lstProduct.ItemsSource = listTagRead.OrderByDescending(x => x.CODE_CTN).ToList();
                            }
                        }
                        else
                        {
                            this.lstProduct.ItemsSource = null;

                            if (ListFindItem.Count() > 0)
                            {
                                this.lstProduct.ItemsSource = ListFindItem.OrderBy(x => x.CODE_CTN).ToList();
                            }
                            else
                            {
                                this.lstProduct.ItemsSource = listTagRead.OrderBy(x => x.CODE_CTN).ToList();
                            }
                        }
                        break;
                    case "상태코드":
                        if (!currentDirection)
                        {
                            this.lstProduct.ItemsSource = null;

                            if (ListFindItem.Count() > 0)
                            {
                                this.lstProduct.ItemsSource = ListFindItem.OrderByDescending(x => x.TAG_PROC).ToList();
                            }
                            else
                            {
                                this.lstProduct.ItemsSource = listTagRead.OrderByDescending(x => x.TAG_PROC).ToList();
                            }
                        }
                        else
                        {
                            this.lstProduct.ItemsSource = null;

                            if (ListFindItem.Count() > 0)
                            {
                                this.lstProduct.ItemsSource = ListFindItem.OrderBy(x => x.TAG_PROC).ToList();
                            }
                            else
                            {
                                this.lstProduct.ItemsSource = listTagRead.OrderBy(x => x.TAG_PROC).ToList();
                            }
                        }
                        break;
                    case "태그번호":
                        if (!currentDirection)
                        {
                            this.lstProduct.ItemsSource = null;

                            if (ListFindItem.Count() > 0)
                            {
                                this.lstProduct.ItemsSource = ListFindItem.OrderByDescending(x => x.TAG_ID).ToList();
                            }
                            else
                            {
                                this.lstProduct.ItemsSource = listTagRead.OrderByDescending(x => x.TAG_ID).ToList();
                            }
                        }
                        else
                        {
                            this.lstProduct.ItemsSource = null;
                            if (ListFindItem.Count() > 0)
                            {
                                this.lstProduct.ItemsSource = ListFindItem.OrderBy(x => x.TAG_ID).ToList();
                            }
                            else
                            {
                                this.lstProduct.ItemsSource = listTagRead.OrderBy(x => x.TAG_ID).ToList();
                            }
                        }
                        break;
                    case "부서":
                        if (!currentDirection)
                        {
                            this.lstProduct.ItemsSource = null;

                            if (ListFindItem.Count() > 0)
                            {
                                this.lstProduct.ItemsSource = ListFindItem.OrderByDescending(x => x.DEPT_NM).ToList();
                            }
                            else
                            {
                                this.lstProduct.ItemsSource = listTagRead.OrderByDescending(x => x.DEPT_NM).ToList();
                            }
                        }
                        else
                        {
                            this.lstProduct.ItemsSource = null;
                            if (ListFindItem.Count() > 0)
                            {
                                this.lstProduct.ItemsSource = ListFindItem.OrderBy(x => x.DEPT_NM).ToList();
                            }
                            else
                            {
                                this.lstProduct.ItemsSource = listTagRead.OrderBy(x => x.DEPT_NM).ToList();
                            }
                        }
                        break;
                    case "구입금액":
                        if (!currentDirection)
                        {
                            this.lstProduct.ItemsSource = null;

                            if (ListFindItem.Count() > 0)
                            {
                                this.lstProduct.ItemsSource = ListFindItem.OrderByDescending(x => x.CHG_AMT).ToList();
                            }
                            else
                            {
                                this.lstProduct.ItemsSource = listTagRead.OrderByDescending(x => x.CHG_AMT).ToList();
                            }
                        }
                        else
                        {
                            this.lstProduct.ItemsSource = null;

                            if (ListFindItem.Count() > 0)
                            {
                                this.lstProduct.ItemsSource = ListFindItem.OrderBy(x => x.CHG_AMT).ToList();
                            }
                            else
                            {
                                this.lstProduct.ItemsSource = listTagRead.OrderBy(x => x.CHG_AMT).ToList();
                            }
                        }
                        break;
                    case "대분류코드":
                        if (!currentDirection)
                        {
                            this.lstProduct.ItemsSource = null;

                            if (ListFindItem.Count() > 0)
                            {
                                this.lstProduct.ItemsSource = ListFindItem.OrderByDescending(x => x.ATCL_CAT_NO).ToList();
                            }
                            else
                            {
                                this.lstProduct.ItemsSource = listTagRead.OrderByDescending(x => x.ATCL_CAT_NO).ToList();
                            }
                        }
                        else
                        {
                            this.lstProduct.ItemsSource = null;

                            if (ListFindItem.Count() > 0)
                            {
                                this.lstProduct.ItemsSource = ListFindItem.OrderBy(x => x.ATCL_CAT_NO).ToList();
                            }
                            else
                            {
                                this.lstProduct.ItemsSource = listTagRead.OrderBy(x => x.ATCL_CAT_NO).ToList();
                            }
                        }
                        break;
                    case "소분류코드":
                        if (!currentDirection)
                        {
                            this.lstProduct.ItemsSource = null;

                            if (ListFindItem.Count() > 0)
                            {
                                this.lstProduct.ItemsSource = ListFindItem.OrderByDescending(x => x.ATCL_SIZ_NO).ToList();
                            }
                            else
                            {
                                this.lstProduct.ItemsSource = listTagRead.OrderByDescending(x => x.ATCL_SIZ_NO).ToList();
                            }
                        }
                        else
                        {
                            this.lstProduct.ItemsSource = null;
                            if (ListFindItem.Count() > 0)
                            {
                                this.lstProduct.ItemsSource = ListFindItem.OrderBy(x => x.ATCL_SIZ_NO).ToList();
                            }
                            else
                            {
                                this.lstProduct.ItemsSource = listTagRead.OrderBy(x => x.ATCL_SIZ_NO).ToList();
                            }
                        }
                        break;
                    case "부서코드":
                        if (!currentDirection)
                        {
                            this.lstProduct.ItemsSource = null;

                            if (ListFindItem.Count() > 0)
                            {
                                this.lstProduct.ItemsSource = ListFindItem.OrderByDescending(x => x.DEPT_CODE).ToList();
                            }
                            else
                            {
                                this.lstProduct.ItemsSource = listTagRead.OrderByDescending(x => x.DEPT_CODE).ToList();
                            }
                        }
                        else
                        {
                            this.lstProduct.ItemsSource = null;
                            if (ListFindItem.Count() > 0)
                            {
                                this.lstProduct.ItemsSource = ListFindItem.OrderBy(x => x.DEPT_CODE).ToList();
                            }
                            else
                            {
                                this.lstProduct.ItemsSource = listTagRead.OrderBy(x => x.DEPT_CODE).ToList();
                            }
                        }
                        break;
                    case "보관장소":
                        if (!currentDirection)
                        {
                            this.lstProduct.ItemsSource = null;

                            if (ListFindItem.Count() > 0)
                            {
                                this.lstProduct.ItemsSource = ListFindItem.OrderByDescending(x => x.DEPO_PLC).ToList();
                            }
                            else
                            {
                                this.lstProduct.ItemsSource = listTagRead.OrderByDescending(x => x.DEPO_PLC).ToList();
                            }
                        }
                        else
                        {
                            this.lstProduct.ItemsSource = null;
                            if (ListFindItem.Count() > 0)
                            {
                                this.lstProduct.ItemsSource = ListFindItem.OrderBy(x => x.DEPO_PLC).ToList();
                            }
                            else
                            {
                                this.lstProduct.ItemsSource = listTagRead.OrderBy(x => x.DEPO_PLC).ToList();
                            }
                        }
                        break;
                    default:
                        break;
                }

                // Saved even for a header no case matches, so tapping a known header after it
                // always starts with a descending sort.
                _lastHeaderClicked = headerClicked;
                _lastDirection = currentDirection;
            }
        }

        private void Sort(string sortBy, bool direction)
        {

        }

        /// <summary>
        /// Opens the detail page for the selected row, unless a read or insert is running or
        /// nothing is selected.
        /// </summary>
        private void Item_DoubleTapped(object sender, DoubleTappedRoutedEventArgs e)
        {
            if (isCheckTrigger)
                return;
            if (isCheckInsert)
                return;
            ListView sdata = sender as ListView;

            OBVALIA_Login.TagReadInfo selectItem = sdata.SelectedItem as OBVALIA_Login.TagReadInfo;

            if (selectItem == null)
                return;

            obvalia_ItemDetail = new OBVALIA_ItemDetail(selectItem, this);

            obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
            obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_ItemDetail;
        }

        /// <summary>
        /// Requires at least one selected department, then toggles between starting and stopping a
        /// read; the same toggle is reached from the sled trigger.
        /// </summary>
        private void BrdTagRead_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isCheckInsert)
                return;

            if (this.listTitleDeptName.Count() == 0)
            {
                var task = MessageBox.Show("부서를 선택해 주세요.", "읽기");
                return;
            }

            TextBlock getTextBlock = Define.FindChild<TextBlock>(btnRead, "txtRead");
            if (!isCheckTrigger)
            {
                // isCheckTrigger tells whether a read is running; the label text block is handed
                // on so it can be changed to match.
                Read_Tag(getTextBlock);
            }
            else
            {
                Stop_Tag(getTextBlock);            
            }
        }

        /// <summary>
        /// Resets the sound flag, marks the read as running and starts inventory before changing
        /// the UI, so tag reports can arrive before the label changes.
        /// </summary>
        private async void Read_Tag(TextBlock getTextBlock)
        {
            isSound = false;
            isCheckTrigger = true;
            InventoryStart();
               
             
            await CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, () =>
            {
                getTextBlock.Text = "정지";

                // Next, export, option, delete and close are hidden during a read, so none of them
                // can be tapped while tags are arriving.
                brdNext.Visibility = Visibility.Collapsed;
                brdExcel.Visibility = Visibility.Collapsed;
                brdOption.Visibility = Visibility.Collapsed;
                brdDel.Visibility = Visibility.Collapsed;
                brdClose.Visibility = Visibility.Collapsed;
            });


        }

        /// <summary>
        /// Clears the read flag before stopping inventory, so the watchdog timer does not restart
        /// it, and then brings back the hidden buttons.
        /// </summary>
        private async void Stop_Tag(TextBlock getTextBlock)
        {
            isCheckTrigger = false;
            InventoryStop();

            await CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, () =>
            {
                getTextBlock.Text = "읽기";

                brdNext.Visibility = Visibility.Visible;
                brdExcel.Visibility = Visibility.Visible;
                brdOption.Visibility = Visibility.Visible;
                brdDel.Visibility = Visibility.Visible;
                brdClose.Visibility = Visibility.Visible;
            });


        }

        /// <summary>
        /// Decodes each tag report on the UI thread and adds its ID to listTagIDReading; the lookup
        /// timer does the database work.
        /// </summary>
        private async void readercs_TagReported(object sender, string e)
        {
            // Set on every report, empty ones included, so the watchdog timer can see that the
            // reader is still reporting.
            isCheckTagData = true;
            if (e != "")
            {
                await CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, async () =>
                {
                    // Only reports of at least 36 characters that contain the marker substring are
                    // decoded; 36 is the end of the second slice taken below (22 + 14).
                    if (e.Length >= 36 && e.Contains("05410D"))
                    {
                        await CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, () =>
                        {
                            // The sound is started only when none is playing;
                            // TagReadingSound_MediaEnded clears isSound so the next tag plays it
                            // again.
                            if (!isSound)
                            {
                                isSound = true;
                                TagReadingSound.Play();
                            }
                        });

                        await CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, () =>
                        {
                            if (!isSaveTagItem)
                            {
                                isSaveTagItem = true;

                                // Characters 10 to 21 (12 hex digits) form the part to re-encode,
                                // and characters 22 to 35 (14 characters) are appended unchanged.
                                string getFirstTag = e.Substring(10, 12);
                                string getSecondTag = e.Substring(22, 14);

                                string getBinaryTag = BinaryTag(getFirstTag);
                                string getIncodingTag = IncodingTag(getBinaryTag);
                                // 12 hex digits give 48 bits, and 48 / 6 = 8 characters, so a
                                // fully mapped first part plus the 14-character tail makes 22
                                // characters.
                                string ProductTagID = getIncodingTag + getSecondTag;

                                // Distinct IDs are added only while fewer than 30 are buffered;
                                // the report that finds 30 clears the buffer and resets the count
                                // without adding its own ID.
                                if (tagIdCount < 30)
                                {
                                    List<OBVALIA_Mobile_CEDlg.TagReadingInfo> setTagItem = listTagIDReading.Where(w => w.tagID == ProductTagID).ToList();
                                    // Duplicates already buffered are skipped; the length check
                                    // drops IDs where some 6-bit group matched no entry in
                                    // IncodingTag and added no character.
                                    if (setTagItem.Count == 0 && ProductTagID.Length == 22)
                                    {
                                        OBVALIA_Mobile_CEDlg.TagReadingInfo tagReadingInfo = new OBVALIA_Mobile_CEDlg.TagReadingInfo();
                                        tagReadingInfo.tagID = ProductTagID;
                                        tagReadingInfo.isCheckTag = false;

                                        listTagIDReading.Add(tagReadingInfo);
                                        tagIdCount += 1;
                                    }
                                }
                                else
                                {
                                    listTagIDReading.Clear();
                                    tagIdCount = 0;
                                }

                                isSaveTagItem = false;
                            }
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Expands each of the 12 input characters into four binary digits, most significant first;
        /// for example "A" becomes "1010" and "3" becomes "0011".
        /// </summary>
        private string BinaryTag(string getFirstTag)
        {
            string setBinary = null;

            // Reads exactly 12 characters; a character other than 0-9 or uppercase A-F matches no
            // case and adds nothing to the result.
            for (int i = 0; i < 12; i++)
            {
                switch (getFirstTag.Substring(i, 1))
                {
                    case "0":
                        setBinary += "0000";
                        break;
                    case "1":
                        setBinary += "0001";
                        break;
                    case "2":
                        setBinary += "0010";
                        break;
                    case "3":
                        setBinary += "0011";
                        break;
                    case "4":
                        setBinary += "0100";
                        break;
                    case "5":
                        setBinary += "0101";
                        break;
                    case "6":
                        setBinary += "0110";
                        break;
                    case "7":
                        setBinary += "0111";
                        break;
                    case "8":
                        setBinary += "1000";
                        break;
                    case "9":
                        setBinary += "1001";
                        break;
                    case "A":
                        setBinary += "1010";
                        break;
                    case "B":
                        setBinary += "1011";
                        break;
                    case "C":
                        setBinary += "1100";
                        break;
                    case "D":
                        setBinary += "1101";
                        break;
                    case "E":
                        setBinary += "1110";
                        break;
                    case "F":
                        setBinary += "1111";
                        break;
                }
            }

            return setBinary;
        }

        /// <summary>
        /// Reads the bit string as eight 6-bit groups from left to right and maps each group to a
        /// letter or digit through the table below.
        /// </summary>
        private string IncodingTag(string getBinaryTag)
        {
            string setIncoding = null;
            int Binary = 0;

            for (int i = 0; i < 8; i++)
            {
                // Example: bits "000001000010" give "000001" → "A" and then "000010" → "B"; a
                // group not in the table adds nothing, making the result shorter than 8.
                switch (getBinaryTag.Substring(Binary, 6))
                {
                    case "000001":
                        setIncoding += "A";
                        break;
                    case "000010":
                        setIncoding += "B";
                        break;
                    case "000011":
                        setIncoding += "C";
                        break;
                    case "000100":
                        setIncoding += "D";
                        break;
                    case "000101":
                        setIncoding += "E";
                        break;
                    case "000110":
                        setIncoding += "F";
                        break;
                    case "000111":
                        setIncoding += "G";
                        break;
                    case "001000":
                        setIncoding += "H";
                        break;
                    case "001001":
                        setIncoding += "I";
                        break;
                    case "001010":
                        setIncoding += "J";
                        break;
                    case "001011":
                        setIncoding += "K";
                        break;
                    case "001100":
                        setIncoding += "L";
                        break;
                    case "001101":
                        setIncoding += "M";
                        break;
                    case "001110":
                        setIncoding += "N";
                        break;
                    case "001111":
                        setIncoding += "O";
                        break;
                    case "010000":
                        setIncoding += "P";
                        break;
                    case "010001":
                        setIncoding += "Q";
                        break;
                    case "010010":
                        setIncoding += "R";
                        break;
                    case "010011":
                        setIncoding += "S";
                        break;
                    case "010100":
                        setIncoding += "T";
                        break;
                    case "010101":
                        setIncoding += "U";
                        break;
                    case "010110":
                        setIncoding += "V";
                        break;
                    case "010111":
                        setIncoding += "W";
                        break;
                    case "011000":
                        setIncoding += "X";
                        break;
                    case "011001":
                        setIncoding += "Y";
                        break;
                    case "011010":
                        setIncoding += "Z";
                        break;
                    case "110000":
                        setIncoding += "0";
                        break;
                    case "110001":
                        setIncoding += "1";
                        break;
                    case "110010":
                        setIncoding += "2";
                        break;
                    case "110011":
                        setIncoding += "3";
                        break;
                    case "110100":
                        setIncoding += "4";
                        break;
                    case "110101":
                        setIncoding += "5";
                        break;
                    case "110110":
                        setIncoding += "6";
                        break;
                    case "110111":
                        setIncoding += "7";
                        break;
                    case "111000":
                        setIncoding += "8";
                        break;
                    case "111001":
                        setIncoding += "9";
                        break;
                }
                // Moves to the next group; eight groups use bits 0 to 47, the full output of
                // BinaryTag.
                Binary += 6;
            }

            return setIncoding;
        }

        /// <summary>
        /// On a press of the RFID trigger, starts a read when none is running and stops it
        /// otherwise; releases and other trigger modes are ignored, as are all presses during an
        /// insert or with no department selected.
        /// </summary>
        private void readercs_TriggerStatusChanged(object sender, SledTriggerStatusChangedArgs e)
        {
            if (isCheckInsert)
                return;

            if (this.listTitleDeptName.Count() > 0)
            {
                if (e.mode == TriggerMode.RFID)
                {
                    if (!isCheckTrigger)
                    {
                        if (e.status == TriggerStatus.Press)
                        {
                            // The trigger event is not raised on the UI thread, so Read_Tag and
                            // the control lookup are queued to the dispatcher; the returned
                            // operation is not awaited.
                            var action = CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, () =>
                            {
                                TextBlock getTextBlock = Define.FindChild<TextBlock>(btnRead, "txtRead");
                                Read_Tag(getTextBlock);
                            });
                        }
                    }
                    else
                    {
                        if (e.status == TriggerStatus.Press)
                        {
                            var action = CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, () =>
                            {
                                TextBlock getTextBlock = Define.FindChild<TextBlock>(btnRead, "txtRead");
                                Stop_Tag(getTextBlock);
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rfid Open
        /// </summary>
        public void RFOpen()
        {
            // An exception while opening RFID shows an error message instead of propagating out of
            // the constructor.
            try
            {
                readercs.RF_Open();
            }
            catch (Exception)
            {
                MessageBox.Show("RFOpen 오류", "RFOpen");
            }
        }

        public void RFClose()
        {
            readercs.RF_Close();
        }

        /// <summary>
        /// When the connection reports Disconnected with any message other than
        /// "DisconnectedSocket", the sled is woken on the UI thread and, if that returns
        /// ERROR_SUCCESS, the barcode connection is made.
        /// </summary>
        private async void readercs_ConnectionStatusChanged(object sender, SledConnectionStatusArgs e)
        {
            try
            {
                if (e.message != "DisconnectedSocket")
                {
                    await CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, () =>
                    {
                        if (e.status == ConnectionStatus.Disconnected)
                        {
                            int nresult = readercs.SD_SetSledWakeUp();

                            if (nresult == (int)ExceptionType.ERROR_SUCCESS)
                            {
                                readercs.SD_ConnectBarcode();
                            }
                        }
                    });
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// On a sled connect that is not a "Disconnected Success" message, the sled is woken and
        /// the barcode side connected; on a successful disconnect the RFID service is
        /// deinitialized.
        /// </summary>
        private async void readercs_SledConnectionStatusChanged(object sender, SledConnectionStatusArgs e)
        {
            try
            {
                await CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, () =>
                {
                    if (e.status == ConnectionStatus.Connected && e.message != "Disconnected Success")
                    {
                        int nResult = readercs.SD_SetSledWakeUp();

                        if (nResult == (int)ExceptionType.ERROR_SUCCESS)
                        {
                            readercs.SD_ConnectBarcode();
                        }
                    }
                    else if (e.status == ConnectionStatus.Disconnected && e.message == "Disconnected Success")
                    {
                        readercs.SD_SetRfidServiceDeinitialize();
                    }
                });
            }
            catch (Exception ex) { }
        }

        public void SDDisconnect()
        {
            readercs.SD_Disconnect();
        }

        /// <summary>
        /// Starts a continuous inventory with turbo mode on and tag selection off; tag data then
        /// arrives through TagReported.
        /// </summary>
        public void InventoryStart()
        {
			readercs.RF_PerformInventory(TurboMode.On, Selection.Off);
        }

        public void InventoryStop()
        {
			readercs.RF_StopInventory();
        }

        /// <summary>
        /// Re-enables the read sound once the current playback has finished.
        /// </summary>
        private void TagReadingSound_MediaEnded(object sender, RoutedEventArgs e)
        {
            isSound = false;
        }

        /// <summary>
        /// Timer callback that looks up newly buffered IDs and appends matching database rows to
        /// the list; it does nothing when the buffer is empty or no read is running.
        /// </summary>
        private async void ItemsSourceSettingAsync(object sender)
        {
            if (listTagIDReading.Count == 0)
                return;

            if (!isCheckTrigger)
                return;

            await CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, () =>
            {
                // A tick that arrives while an earlier lookup is still running skips its work
                // instead of querying the same IDs twice.
                if (!isSourceSetting)
                {
                    isSourceSetting = true;

                    // This is the same List instance as listTagIDReading, not a copy; IDs stay in
                    // it until TagReported clears the buffer at 30 entries.
                    List<OBVALIA_Mobile_CEDlg.TagReadingInfo> listTagID = listTagIDReading;

                    if(listTagID.Count() > 0 && listTagID != null)
                    {
                        string Path = System.IO.Path.Combine(Define.startupPath_App, "MASTER");
                        using (var db = new SQLite.SQLiteConnection(Path))
                        {
                            string queryTag = "";
                            // RFIDDB and PDADB are attached to the MASTER connection so
                            // SQL_READ_LIST2 can join across the three files.
                            string Attach_RFIDDB = string.Format("ATTACH '{0}\\RFIDDB' AS RFIDDB", Define.startupPath_App);
                            db.Execute(Attach_RFIDDB);

                            string Attach_PDADB = string.Format("ATTACH '{0}\\PDADB' AS PDADB", Define.startupPath_App);
                            db.Execute(Attach_PDADB);

       
                            foreach (var gettagItem in listTagID)
                            {
                                // An ID is recorded in listTagReadSave before its query runs, so
                                // it is queried once even if the query finds no rows.
                                if (listTagReadSave.Where(w => w.tagID == gettagItem.tagID).Count() < 1)
                                {
                                    listTagReadSave.Add(gettagItem);

                                    // IDs whose row is already listed are not queried again.
                                    if (listTagRead.Where(w => w.TAG_ID == gettagItem.tagID).Count() < 1)
                                    {

                                        // The query gets the tag ID as {0} and the mode's tagProc
                                        // as {1}, and may return more than one row.
                                        queryTag = string.Format(Define.SQL_READ_LIST2, gettagItem.tagID, tagProc);
                                        var command = db.CreateCommand(queryTag);

                                        if (command != null)
                                        {
                                            listSaveProductTagID = command.ExecuteQuery<OBVALIA_Login.TagReadInfo>();
                                            if (listSaveProductTagID.Count() > 0)
                                            {
                                                foreach (OBVALIA_Login.TagReadInfo getItem in listSaveProductTagID)
                                                {
                                                    // Rows outside the selected departments are marked
                                                    // Red and the others Black, and the color is stored
                                                    // on the row itself.
                                                    if (listTitleDeptName.Where(w => w.deptcode == getItem.DEPT_CODE).Count() < 1)
                                                    {
                                                        getItem.foregroundColor = "Red";
                                                    }
                                                    else
                                                    {
                                                        getItem.foregroundColor = "Black";
                                                    }

                                                    // Without isOtherDeptCheck only Black rows are
                                                    // added; with it every row is added, Red ones
                                                    // included.
                                                    if(!this.isOtherDeptCheck && getItem.foregroundColor == "Black")
                                                    {
                                                        this.listTagRead.Add(getItem);
                                                    }
                                                    else if(this.isOtherDeptCheck)
                                                    {
                                                        this.listTagRead.Add(getItem);
                                                    }
                                                    // ItemsSource points at the live listTagRead, so
                                                    // rows added later appear without a rebind, and the
                                                    // count text follows each row.
                                                    lstProduct.ItemsSource = listTagRead;
                                                    this.txbGunsuCount.Text = listTagRead.Count.ToString();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Cleared after the lookup finishes, so the next tick can run again.
                    isSourceSetting = false;
                }
            });
        }

        /// <summary>
        /// Unchecks all rows and then filters by the search text, trying category name first, then
        /// department name, then purchase serial number, and using the first step that matches
        /// anything.
        /// </summary>
        private void TxbSearchItem_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (isCheckTrigger)
                return;
            if (listTagRead.Count() < 1) 
                return;
            if (isCheckInsert)
                return;

            listTagRead.Where(w => w.ischecked == true).ToList().ForEach(w => w.ischecked = false);
            isCheckSelectAll = false;

            // The later fields are tried only when the earlier ones match nothing, so a text found
            // in any category name never matches by department or serial.
            ListFindItem = listTagRead.Where(w => w.ATCL_CAT_NM.Contains(txbItem.Text)).ToList();

            if(ListFindItem.Count() == 0)
                ListFindItem = listTagRead.Where(w => w.DEPT_NM.Contains(txbItem.Text)).ToList();

            if(ListFindItem.Count() == 0)
                ListFindItem = listTagRead.Where(w => w.PURC_SNO.Contains(txbItem.Text)).ToList();

            if (ListFindItem.Count() > 0)
            {
                this.lstProduct.ItemsSource = null;
                this.lstProduct.ItemsSource = ListFindItem;

                this.txbGunsuCount.Text = ListFindItem.Count.ToString();
            }
            else
            {
                // When no field matches, the list is unbound and the count shows 0, while
                // ListFindItem stays empty so other actions fall back to listTagRead.
                this.lstProduct.ItemsSource = null;
                this.txbGunsuCount.Text = ListFindItem.Count.ToString();
            }

            // Contains("") is true, so an empty text fills ListFindItem with every row; the list
            // is then rebound to listTagRead itself so new reads show up again.
            if(txbItem.Text == "")
            {
                this.lstProduct.ItemsSource = null;
                this.lstProduct.ItemsSource = listTagRead;
                this.txbGunsuCount.Text = listTagRead.Count.ToString();
            }
        }

        private void TxbBattery_Tapped(object sender, TappedRoutedEventArgs e)
        {
            GetBattery();
        }

        /// <summary>
        /// Asks the sled for its battery level unless a read is running; the answer arrives later
        /// in readercs_BatteryStatusChecked.
        /// </summary>
        private void GetBattery()
        {
            if (isCheckTrigger)
                return;

            readercs.SD_GetBatteryStatus();
        }

        /// <summary>
        /// Shows the reported battery percentage, for example "RFID 배터리 : 80%" for level 80, but
        /// only when no read is running; exceptions are caught and ignored.
        /// </summary>
        private async void readercs_BatteryStatusChecked(object sender, int level)
        {
            try
            {
                if (isCheckTrigger == false)
                {
                    await CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, () =>
                    {
                        this.txbBattery.Text = "RFID 배터리 : " + level.ToString() + "%";
                    });
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Once a second, while a read runs, clears isCheckTagData and waits 0.1 s; if no tag
        /// report set it again in that window, inventory is stopped and started again.
        /// </summary>
        private async void InventoryStartAndStop(object sender)
        {
            await Task.Delay(TimeSpan.FromSeconds(.1));
            if (isCheckTrigger)
            {
                isCheckTagData = false;
                await Task.Delay(TimeSpan.FromSeconds(.1));
                // isCheckTrigger is checked again, so a read stopped during the wait is not
                // restarted.
                if (!isCheckTagData && isCheckTrigger)
                {
                    InventoryStop();
                    InventoryStart();
                }
            }
        }
    }
}
