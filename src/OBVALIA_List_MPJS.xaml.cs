/*
 * Runs an RFID inventory screen for one department. It opens the sled reader, collects tag IDs
 * from reports and looks each new ID up in the local SQLite databases. Matching rows are added to
 * a bound list, where the user can search, sort, select, delete, or mark them as surveyed. Two
 * timers drive the background work while the trigger flag is set. The 500 ms timer moves newly
 * read IDs into the list on the UI thread. The 1000 ms timer restarts the inventory when no tag
 * report has arrived. A toggle swaps the view to an unregistered-items query, which hides the
 * reading and editing buttons until it is switched back. Shared boolean flags, chiefly
 * isCheckTrigger and isCheckInsert, gate nearly every handler so that reading, inserting and list
 * editing do not overlap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Navigation;
using Windows.UI.Core;
using Bluebird.Rfid.WinRTCom.CS;
using Bluebird.Rfid.WinRTCom.CS.Event;
using Windows.Storage;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Windows.UI.Xaml.Media;
using Windows.UI.Text;
using SQLite;
using System.Threading;
using static RFIDIM_Mobile.OBVALIA_Login;
using Windows.UI.Xaml.Controls;
using Windows.UI.Popups;
using Windows.UI;
using Windows.Graphics.Display;
using Windows.UI.ViewManagement;
using Windows.Networking;
using Windows.Networking.Connectivity;
using Windows.System.Profile;
using Windows.System.Display;
using Windows.Devices.WiFi;
using Windows.Devices.Enumeration;
using System.Collections.Concurrent;
using Windows.ApplicationModel.Core;
using System.Xml.Serialization;
using System.IO;
using static RFIDIM_Mobile.OBVALIA_Mobile_CEDlg;
using static RFIDIM_Mobile.Define;

namespace RFIDIM_Mobile
{
    /// <summary>
    /// 자체 페이지에서 사용되거나 프레임 내에서 탐색할 수 있는 빈 페이지입니다.
    /// </summary>
    public sealed partial class OBVALIA_List_MPJS : Page
    {
        private OBVALIA_Option obvalia_Option;
        private OBVALIA_ItemDetail obvalia_ItemDetail;
        public OBVALIA_List_MPJSHH obvalia_List_MPJSHH;
        public TextBlock textbGunsuCount;
        public ListView listProduct;
        /// <summary>
        /// Filled by BrdNext_Tapped with the checked rows that pass the department check;
        /// StartMessage writes one record per entry and ShowMessage reports its count.
        /// </summary>
        public List<OBVALIA_Login.TagReadInfo> listSelectedItem = new List<OBVALIA_Login.TagReadInfo>(); //재물조사 목록을 저장할 리스트

        /// <summary>
        /// Rows returned by the unregistered-items query in SaveListProduct; the search box filters
        /// this list instead of listTagReadMPJS while isCheckSaveList is true.
        /// </summary>
        List<OBVALIA_Login.TagReadInfo> listProductInfoMPJS = new List<OBVALIA_Login.TagReadInfo>();
        /// <summary>
        /// LoadTagItemsSource appends rows to this collection as tags are read, and the delete and
        /// next flows remove the checked rows from it.
        /// </summary>
        public ObservableCollection<OBVALIA_Login.TagReadInfo> listTagReadMPJS = new ObservableCollection<OBVALIA_Login.TagReadInfo>();  //재물조사 대상

        /// <summary>
        /// Holds every tag ID already processed by LoadTagItemsSource, so each ID is queried only
        /// once. ShowMessageDel clears it so that any tag can be looked up again on the next read.
        /// </summary>
        public List<TagReadingInfo> listTagReadSave = new List<TagReadingInfo>(); // MPJS에서 사용하는 ID를 저장하는 리스트

        List<OBVALIA_Login.TagReadInfo> listSelectAllItem = new List<OBVALIA_Login.TagReadInfo>();  //전체 선택 체크

        /// <summary>
        /// The tag handler appends IDs here, with no duplicates and each 22 characters long, and
        /// the 500 ms timer reads them; the list is cleared after 30 entries.
        /// </summary>
        public List<TagReadingInfo> listTagIDReading = new List<TagReadingInfo>();  //읽은 태그를 저장하는 리스트
        /// <summary>
        /// Search results. Whenever this list is non-empty, select-all, sort and next act on it
        /// instead of listTagReadMPJS.
        /// </summary>
        List<OBVALIA_Login.TagReadInfo> ListFindItem = new List<OBVALIA_Login.TagReadInfo>();

        List<OBVALIA_Login.TagReadInfo> listSearch = new List<OBVALIA_Login.TagReadInfo>();

        /// <summary>
        /// Set when the read sound starts and cleared when it ends or a new read begins, so a burst
        /// of reports plays the sound at most once at a time.
        /// </summary>
        bool isSound = false;
        bool isSourceSetting = false;  //BackTask 데이터 소스 변경시 true
        bool isSaveTagItem = false;  //BackTask TagID 리스트 변경시 true
        string strDeptCode;
        /// <summary>
        /// Counts IDs added to listTagIDReading; it is reset to 0 together with the list once it
        /// reaches 30.
        /// </summary>
        int tagIdCount = 0;
        /// <summary>
        /// Raised by every tag report and lowered by InventoryStartAndStop, which uses it to tell
        /// whether the reader produced anything during its 0.1 s window.
        /// </summary>
        bool isCheckTagData = false;
        /// <summary>
        /// True while an inventory is running. Search, sort, select-all, the unregistered toggle,
        /// detail view and battery refresh all return early while it is set.
        /// </summary>
        bool isCheckTrigger = false;
        /// <summary>
        /// True once SaveListProduct has loaded the unregistered list; it decides which source the
        /// search box filters and allows the toggle back to the target view.
        /// </summary>
        bool isCheckSaveList = false;
        /// <summary>
        /// Tracks the select-all toggle state; any action that rebuilds or filters the list resets
        /// it to false.
        /// </summary>
        bool isCheckSelectAll = false;
        /// <summary>
        /// True while the unregistered view is shown; the hardware trigger is ignored in that
        /// state.
        /// </summary>
        bool isCheckNonMPJS = false;
        /// <summary>
        /// Set at the start of BrdNext_Tapped and cleared only when ShowMessage is confirmed or
        /// validation fails, so the close, option, delete, read, sort and search handlers are
        /// locked out during the write.
        /// </summary>
        bool isCheckInsert = false;

        bool isView_Tooltip = false;

        /// <summary>
        /// When false, LoadTagItemsSource adds only rows whose DEPT_CODE equals this page's
        /// department; when true, rows from other departments are added too and shown in red.
        /// </summary>
        public bool isOtherDeptCheck;
        public int mpjsoption1;
        public int mpjsoption2;
        public int mpjsoption3;

        private RfidReaderCs readercs;
        /// <summary>
        /// Result of the most recent per-tag query in LoadTagItemsSource; it is reassigned for
        /// every tag looked up.
        /// </summary>
        List<OBVALIA_Login.TagReadInfo> listSaveProductTagID;

        /// <summary>
        /// Fires ItemsSourceSettingAsync every 500 ms, starting 500 ms after construction.
        /// </summary>
        private Timer thread_LoadItemSource;
        /// <summary>
        /// Fires InventoryStartAndStop every 1000 ms, starting one second after construction.
        /// </summary>
        private Timer thread_InventoryCheck;

        private object isListCheck = new object();

        /// <summary>
        /// The header and direction used by the last sort, so that a second tap on the same header
        /// reverses the order.
        /// </summary>
        private GridViewHeaderItem _lastHeaderClicked;
        private bool _lastDirection;

        public OBVALIA_List_MPJS()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Takes the department shown on this page and the previous page, which supplies the
        /// battery text and receives control back on close. The reader is created, subscribed and
        /// opened before the timers start, because both timer callbacks use the reader and the
        /// lists it feeds.
        /// </summary>
        public OBVALIA_List_MPJS(string inputDeptName, string inputDeptCode, OBVALIA_List_MPJSHH inputMPJSHH) : this()
        {
            obvalia_List_MPJSHH = inputMPJSHH;
            strDeptCode = inputDeptCode;
            txbDeptNameMpjs.Text = inputDeptName;
            TitleBorderThickness();
            txbBattery.Text = inputMPJSHH.texbBattery.Text;

            // Public aliases of the count text and the product list controls, for code outside
            // this class.
            textbGunsuCount = txtCountMPJS;
            listProduct = lstProductMPJS;

            readercs = new RfidReaderCs();
            // Only the tag and trigger handlers are detached again in ProgramClose; the connection
            // and battery handlers stay attached.
            readercs.TagReported += readercs_TagReported;
            readercs.TriggerStatusChanged += readercs_TriggerStatusChanged;
            readercs.ConnectionStatusChanged += readercs_ConnectionStatusChanged;
            readercs.SledConnectionStatusChanged += readercs_SledConnectionStatusChanged;
            readercs.BatteryStatusChecked += readercs_BatteryStatusChecked;
            RFOpen();
            readercs.SD_Connect();

            // The timer callbacks run on thread-pool threads and are not awaited, so each callback
            // marshals to the UI dispatcher itself before it touches controls.
            thread_LoadItemSource = new Timer(ItemsSourceSettingAsync, null, 500, 500);
            thread_InventoryCheck = new Timer(InventoryStartAndStop, null, 1000, 1000);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {

        }

        /// <summary>
        /// Names longer than 20 characters are cut and marked. For example, a 25-character name
        /// shows its first 20 characters followed by " . . ." and the title border becomes 0.6
        /// thick; a name of 20 characters or fewer is left whole with no border.
        /// </summary>
        private void TitleBorderThickness()
        {
            if (txbDeptNameMpjs.Text.Length > 20)
            {
                brdTitle.BorderThickness = new Thickness(0.6);
                txbDeptNameMpjs.Text = txbDeptNameMpjs.Text.Substring(0, 20) + " . . .";
            }
            else
            {
                brdTitle.BorderThickness = new Thickness(0);
            }
        }

        private void BrdEnd_Tapped(object sender, TappedRoutedEventArgs e)
        {
            // Closing is blocked while a survey write is in progress.
            if (isCheckInsert) return;
            else ProgramClose();
        }

        /// <summary>
        /// Asks for confirmation, then shuts the reader down in a fixed order: stop the inventory
        /// if it is running, disconnect the sled, then close RF, with 0.2 s between the steps.
        /// Afterwards it returns to the previous page with the current battery text and an updated
        /// sync count.
        /// </summary>
        async private void ProgramClose()
        {
            Windows.UI.Popups.MessageDialog objMsg = new Windows.UI.Popups.MessageDialog("현재창을 종료합니다.");
            objMsg.Commands.Clear();
            objMsg.Commands.Add(new Windows.UI.Popups.UICommand() { Label = "확인", Id = 0 });
            objMsg.Commands.Add(new Windows.UI.Popups.UICommand() { Label = "취소", Id = 1 });
            var inputCommand = await objMsg.ShowAsync();
            if ((int)inputCommand.Id == 0)
            {
                // The timers are disposed first so that neither callback starts a new lookup or
                // restarts the inventory during shutdown.
                thread_LoadItemSource.Dispose();
                thread_InventoryCheck.Dispose();
                // InventoryStop is only needed when a read is active; otherwise shutdown goes
                // straight to the disconnect.
                if (isCheckTrigger)
                {
                    InventoryStop();
                    await Task.Delay(TimeSpan.FromSeconds(0.2));
                    SDDisconnect();
                    await Task.Delay(TimeSpan.FromSeconds(0.2));
                    RFClose();
                }
                else
                {
                    SDDisconnect();
                    await Task.Delay(TimeSpan.FromSeconds(0.2));
                    RFClose();
                }
                // Cleared before the handlers are detached, so a report already in flight sees no
                // active read.
                isCheckTrigger = false;
                readercs.TagReported -= readercs_TagReported;
                readercs.TriggerStatusChanged -= readercs_TriggerStatusChanged;
                obvalia_List_MPJSHH.texbBattery.Text = txbBattery.Text;  //MPJS Battery 값 OBVALIA_List_MPJSHH에 넘겨주기
                obvalia_List_MPJSHH.obvalia_Mobile_CEDlg.obvalia_Login.DBFileCopy_ToPicture();  //바코드를 읽지 못한 태그 데이터 뿌리기

                obvalia_List_MPJSHH.obvalia_Mobile_CEDlg.textCount.Text = obvalia_List_MPJSHH.obvalia_Mobile_CEDlg.GetSyncCount();  // 동기화 목록 카운트
                // The login page's Content is cleared and then set to the previous page object,
                // which was kept alive through obvalia_List_MPJSHH.
                obvalia_List_MPJSHH.obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
                obvalia_List_MPJSHH.obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_List_MPJSHH;
            }
            else return;
        }

        /// <summary>
        /// Switches between the read target list and the unregistered-items list. Both directions
        /// drop the search results and the text, and they uncheck every row of the target list
        /// first.
        /// </summary>
        private void BrdNonMPJS_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isCheckTrigger) return;
            if (isCheckInsert) return;
            isCheckSelectAll = false;
            ListFindItem.Clear(); //재물조사 샾 검색 리스트 비우기
            txbItem.Text = "";

            // The predicate assigns false to each row's ischecked flag, and ToList forces it to
            // run over every element; the resulting list is discarded.
            listTagReadMPJS.Where(i => { return i.ischecked = false; }).ToList();  //모든 리스트 체크 해제

            if (!isCheckNonMPJS)
            {
                isCheckNonMPJS = true;
                btnNonMPJS.Content = "재물조사 대상";

                // SQL_JMJS_List2 is formatted with this page's department code and loaded by
                // SaveListProduct, which also sets isCheckSaveList.
                string queryMPJS = string.Format(SQL_JMJS_List2, strDeptCode);

                SaveListProduct(queryMPJS);

                // Delete, next, option and read are hidden in the unregistered view, so these rows
                // can only be viewed, searched, sorted and opened.
                brdDelete.Visibility = Visibility.Collapsed;
                brdNext.Visibility = Visibility.Collapsed;
                brdOption.Visibility = Visibility.Collapsed;
                brdRead.Visibility = Visibility.Collapsed;
            }
            else
            {
                // The return switch happens only after SaveListProduct has run; it rebinds
                // listTagReadMPJS and restores the title, the count and the buttons.
                if (isCheckSaveList)
                {
                    isCheckSaveList = false;
                    lstProductMPJS.ItemsSource = null;
                    lstProductMPJS.ItemsSource = listTagReadMPJS;
                    txtCountTitle.Text = "물품조사 건수";
                    txtCountMPJS.Text = listTagReadMPJS.Count.ToString();

                    btnNonMPJS.Content = "재물조사 미등록";

                    brdDelete.Visibility = Visibility.Visible;
                    brdNext.Visibility = Visibility.Visible;
                    brdOption.Visibility = Visibility.Visible;
                    brdRead.Visibility = Visibility.Visible;

                    isCheckNonMPJS = false;
                }
            }
        }

        /// <summary>
        /// Runs a row query against the MASTER database with RFIDDB and PDADB attached under those
        /// names, so the query can read tables from all three files. The result goes into
        /// listProductInfoMPJS and is shown in red.
        /// </summary>
        private void SaveListProduct(string inputQuery)
        {
            string filepath_MasterDB = System.IO.Path.Combine(Define.startupPath_App, "MASTER");

            using (SQLiteConnection conn = new SQLiteConnection(filepath_MasterDB, false))
            {
                // The database paths are built from Define.startupPath_App and put inside single
                // quotes in the ATTACH statement.
                string sqlConnect = string.Format("ATTACH '{0}\\RFIDDB' AS RFIDDB", Define.startupPath_App);
                conn.Execute(sqlConnect);
                string sqlConnect2 = string.Format("ATTACH '{0}\\PDADB' AS PDADB", Define.startupPath_App);
                conn.Execute(sqlConnect2);

                SQLiteCommand query = conn.CreateCommand(inputQuery);

                listProductInfoMPJS = query.ExecuteQuery<OBVALIA_Login.TagReadInfo>();
            }

            txtCountTitle.Text = "미등록 건수";
            txtCountMPJS.Text = listProductInfoMPJS.Count.ToString();
            // The list stays unbound when the query returns no rows, and the count shows 0.
            lstProductMPJS.ItemsSource = null;

            if (listProductInfoMPJS.Count() > 0)
            {
                foreach (var item in listProductInfoMPJS)
                {
                    item.foregroundColor = "Red";
                }

                // ListFindItem now refers to the same list object as listProductInfoMPJS, so
                // clearing it also empties the loaded rows until the search box assigns a new
                // list.
                ListFindItem = listProductInfoMPJS;
                lstProductMPJS.ItemsSource = ListFindItem;
                txtCountMPJS.Text = ListFindItem.Count.ToString();
            }

            // Set even when no rows were found, so the toggle back to the target list still works.
            isCheckSaveList = true;
        }

        /// <summary>
        /// Collects the checked rows and drops any row whose department is not among the user's
        /// departments. It then hands over to StartMessage, which does the database write.
        /// </summary>
        private void BrdNext_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isCheckInsert) return;
            // Set before any check so that other handlers return during validation; every early
            // exit below clears it again.
            isCheckInsert = true;
            listSelectedItem.Clear();
            // Search results take priority: when a search is active, only checked rows in the
            // filtered list are considered.
            if (ListFindItem.Count() > 0) { listSelectedItem = ListFindItem.Where(i => { return i.ischecked == true; }).ToList(); }
            else if (listTagReadMPJS.Count() > 0) { listSelectedItem = listTagReadMPJS.Where(i => { return i.ischecked == true; }).ToList(); }

            if (listSelectedItem.Count() < 1)
            {
                var task = MessageBox.Show("선택된 물품이 없습니다.", txbTopName.Text);
                isCheckInsert = false;
                return;
            }

            //사용자 부서에 물품 부서가 있는지 없는지
            foreach (var getItem in listSelectedItem)
            {
                // A row passes only if its DEPT_CODE appears in the login page's listDeptInfo. For
                // example, with three rows checked and one from a department the user does not
                // hold, that row is unchecked in the view and two rows go on.
                if (obvalia_List_MPJSHH.obvalia_Mobile_CEDlg.obvalia_Login.listDeptInfo.Where(w => w.deptcode == getItem.DEPT_CODE).Count() < 1)
                {
                    getItem.ischecked = false;
                }
            }
            listSelectedItem.RemoveAll(w => !w.ischecked);

            // Reached when every checked row failed the department check.
            if (listSelectedItem.Count() < 1)
            {
                isCheckSelectAll = false;
                var task = MessageBox.Show("선택한 물품의 부서 권한이 없습니다.", txbTopName.Text);
                isCheckInsert = false;
                return;
            }

            StartMessage();
        }

        /// <summary>
        /// Writes one SQL_JMJS_SET statement per selected row, formatted with the row's PURC_SNO
        /// (used twice), the logged-in user id and Define.MacAdress. The statements run against
        /// MASTER with PDADB attached. isCheckInsert stays true until ShowMessage is confirmed.
        /// </summary>
        async private void StartMessage()
        {
            Windows.UI.Popups.MessageDialog objMsg = new Windows.UI.Popups.MessageDialog("물품조사를 시작합니다. \n확인버튼을 누르고 잠시만 기다려 주세요.", "물품조사");
            objMsg.Commands.Clear();
            objMsg.Commands.Add(new Windows.UI.Popups.UICommand() { Label = "확인", Id = 0 });

            var inputCommand = await objMsg.ShowAsync();

            if ((int)inputCommand.Id == 0)
            {
                string pathDB = System.IO.Path.Combine(Define.startupPath_App, "MASTER");
                using (SQLiteConnection sqlConnect = new SQLiteConnection(pathDB, false))
                {
                    string rfidDB = string.Format("ATTACH '{0}\\PDADB' AS PDADB", Define.startupPath_App);
                    sqlConnect.Execute(rfidDB);

                    foreach (var getItem in listSelectedItem)
                    {
                        string excuteSql = string.Format(Define.SQL_JMJS_SET, getItem.PURC_SNO, OBVALIA_Login.userinfo.id, Define.MacAdress, getItem.PURC_SNO);
                        sqlConnect.Execute(excuteSql);
                    }
                }

                ShowMessage();
            }
            else if ((int)inputCommand.Id == 1) return;
        }

        async private void ShowMessage()
        {
            // The count comes from listSelectedItem, so it reflects the rows that were written,
            // not every row that was checked.
            Windows.UI.Popups.MessageDialog objMsg = new Windows.UI.Popups.MessageDialog(listSelectedItem.Count.ToString() + "건의 물품을 물품조사 하였습니다.", "물품조사");
            objMsg.Commands.Clear();
            objMsg.Commands.Add(new Windows.UI.Popups.UICommand() { Label = "확인", Id = 0 });

            var inputCommand = await objMsg.ShowAsync();

            if ((int)inputCommand.Id == 0)
            {
                // Rows are removed by their checked flag. Rows that were unchecked by the
                // department check therefore stay in the list.
                var removeFindSeletedItem = listTagReadMPJS.Where(w => { return w.ischecked == true; }).ToList();
                foreach (var getItem in removeFindSeletedItem)
                {
                    listTagReadMPJS.Remove(getItem);
                }
                isCheckSelectAll = false;
                ListFindItem.Clear();
                txbItem.Text = "";

                lstProductMPJS.ItemsSource = null;
                lstProductMPJS.ItemsSource = listTagReadMPJS;
                txtCountMPJS.Text = listTagReadMPJS.Count.ToString();
                // Clearing this last re-enables the other handlers only after the list has been
                // rebound and recounted.
                isCheckInsert = false;
            }
            else if ((int)inputCommand.Id == 1) return;
        }

        /// <summary>
        /// Opens the option page with a reference to this page; switching pages goes through the
        /// login page's Content, as the other navigations do.
        /// </summary>
        private void BrdOption_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isCheckInsert) return;
            obvalia_Option = new OBVALIA_Option(this);

            obvalia_List_MPJSHH.obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
            obvalia_List_MPJSHH.obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_Option;
        }

        private void BrdDelete_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isCheckInsert) return;
            // Only listTagReadMPJS is counted and pruned here, even when a search result list is
            // showing.
            int nListCount = listTagReadMPJS.Where(w => { return w.ischecked == true; }).Count();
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
        /// The message already reports the deletion, and the checked rows are removed once it is
        /// confirmed. listTagReadSave is emptied so that deleted tags can be added again when they
        /// are read.
        /// </summary>
        async private void ShowMessageDel(int nListCount)
        {
            Windows.UI.Popups.MessageDialog objMsg = new Windows.UI.Popups.MessageDialog(nListCount.ToString() + "건의 목록을 삭제 했습니다.", "삭제");
            objMsg.Commands.Clear();
            objMsg.Commands.Add(new Windows.UI.Popups.UICommand() { Label = "확인", Id = 0 });

            var inputCommand = await objMsg.ShowAsync();

            if ((int)inputCommand.Id == 0)
            {
                var removeFindSeletedItem = listTagReadMPJS.Where(w => { return w.ischecked == true; }).ToList();
                foreach (var getItem in removeFindSeletedItem)
                {
                    listTagReadMPJS.Remove(getItem);
                }
                listTagReadSave.Clear();

                isCheckSelectAll = false;
                ListFindItem.Clear();
                txbItem.Text = "";

                lstProductMPJS.ItemsSource = null;
                lstProductMPJS.ItemsSource = listTagReadMPJS;
                txtCountMPJS.Text = listTagReadMPJS.Count.ToString();
            }
            else if ((int)inputCommand.Id == 1) return;
        }

        /// <summary>
        /// Any tap on the page hides a tooltip that a hold gesture opened.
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
        /// Picks the tooltip text by the held control: a Button by its Content text, and a TextBox
        /// or TextBlock by its Name. A button whose text matches none of the cases shows the
        /// tooltip with its previous text.
        /// </summary>
        private void Button_Holding(object sender, HoldingRoutedEventArgs e)
        {
            if (sender.GetType() == typeof(Button))
            {
                isView_Tooltip = true;
                grdTooltip.Visibility = Visibility.Visible;

                if ((sender as Button).Content.ToString() == "읽기")
                {
                    txbTitle_Tooltip.Text = "읽기";
                    txbContent_Tooltip.Text = "재물조사 물품을 읽어옵니다.";
                }
                else if ((sender as Button).Content.ToString() == "다음")
                {
                    txbTitle_Tooltip.Text = "다음";
                    txbContent_Tooltip.Text = "선택한 물품의 재물조사를 완료합니다.";
                }
                else if ((sender as Button).Content.ToString() == "옵션")
                {
                    txbTitle_Tooltip.Text = "옵션";
                    txbContent_Tooltip.Text = "출력되는 항목을 변경하는 옵션 페이지 입니다.";
                }
                else if ((sender as Button).Content.ToString() == "삭제")
                {
                    txbTitle_Tooltip.Text = "삭제";
                    txbContent_Tooltip.Text = "선택한 물품을 삭제 합니다.";
                }
                else if ((sender as Button).Content.ToString() == "닫기")
                {
                    txbTitle_Tooltip.Text = "닫기";
                    txbContent_Tooltip.Text = "이전 화면으로 돌아갑니다.";
                }
                else if ((sender as Button).Content.ToString() == "재물조사 미등록")
                {
                    txbTitle_Tooltip.Text = "재물조사 미등록";
                    txbContent_Tooltip.Text = "재물조사 미등록 물품을 확인합니다 .";
                }
                else if ((sender as Button).Content.ToString() == "재물조사 대상")
                {
                    txbTitle_Tooltip.Text = "재물조사 대상";
                    txbContent_Tooltip.Text = "재물조사 대상 물품을 확인합니다 .";
                }
            }
            else if (sender.GetType() == typeof(TextBox))
            {
                isView_Tooltip = true;
                grdTooltip.Visibility = Visibility.Visible;

                if ((sender as TextBox).Name == "txbItem")
                {
                    txbTitle_Tooltip.Text = "물품검색";
                    txbContent_Tooltip.Text = "검색할 물품을 입력하세요.";
                }
                else if ((sender as TextBox).Name == "txbItemSpec")
                {
                    txbTitle_Tooltip.Text = "소분류";
                    txbContent_Tooltip.Text = "태그 분류번호의 뒤에 8자리 숫자를 입력하는 곳입니다.";
                }
            }
            else if (sender.GetType() == typeof(TextBlock))
            {
                isView_Tooltip = true;
                grdTooltip.Visibility = Visibility.Visible;

                if ((sender as TextBlock).Name == "txtSelectAll")
                {
                    txbTitle_Tooltip.Text = "전체선택";
                    txbContent_Tooltip.Text = "전체 물품을 선택 및 해제 합니다.";
                }
            }
        }

        /// <summary>
        /// Toggles the checked flag of every row in the active source: the search results if any,
        /// otherwise the target list. Each branch uses the same assign-inside-Where pattern, with
        /// ToList forcing the assignment over all rows.
        /// </summary>
        private void BrdSelectAll_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isCheckTrigger) return;
            // Nothing is bound, for example after an empty unregistered query, so there is nothing
            // to select.
            if (lstProductMPJS.ItemsSource == null) return;
            if (isCheckInsert) return;

            if (!isCheckSelectAll)  //전체 선택
            {
                isCheckSelectAll = true;
                if (ListFindItem.Count() > 0)
                {
                    ListFindItem.Where(w => { return w.ischecked = true; }).ToList();
                }
                else if (listTagReadMPJS.Count() > 0)
                {
                    listTagReadMPJS.Where(w => { return w.ischecked = true; }).ToList();
                }
            }
            else   //전체 해제
            {
                isCheckSelectAll = false;

                if (ListFindItem.Count() > 0)
                {
                    ListFindItem.Where(w => { return w.ischecked = false; }).ToList();
                }
                else if (listTagReadMPJS.Count() > 0)
                {
                    listTagReadMPJS.Where(w => { return w.ischecked = false; }).ToList();
                }
            }
        }

        /// <summary>
        /// Sorts the active source by the column whose header text was tapped and rebinds the list
        /// to the sorted copy. Alternate taps on the same header flip the direction.
        /// </summary>
        private void GrdHeaderItemSort_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (isCheckTrigger) return;
            if (isCheckInsert) return;
            GridViewHeaderItem headerClickedItem = sender as GridViewHeaderItem;  //누르문 헤더아이템
            if (lstProductMPJS.ItemsSource == null) return;

            if (headerClickedItem != null)
            {
                // Ascending only when the same header is tapped again after a descending sort. For
                // example, the first tap on "물품명" gives false and sorts descending, the second
                // gives true and sorts ascending, and the third gives false again. Tapping another
                // header always starts descending.
                bool direction = headerClickedItem == _lastHeaderClicked && _lastDirection == false;

                // Each case binds a new List from OrderBy or OrderByDescending, so rows added by
                // LoadTagItemsSource afterwards appear only once it rebinds listTagReadMPJS.
                // Header text that matches no case leaves the list as it is but is still recorded
                // as the last header.
                switch (headerClickedItem.Content.ToString())
                {
                    case "물품명":
                        if (!direction)
                        {
                            lstProductMPJS.ItemsSource = null;
                            if (ListFindItem.Count() > 0) { lstProductMPJS.ItemsSource = ListFindItem.OrderByDescending(x => x.ATCL_SIZ_NM).ToList(); }
                            else { lstProductMPJS.ItemsSource = listTagReadMPJS.OrderByDescending(x => x.ATCL_SIZ_NM).ToList(); }
                        }
                        else
                        {
                            lstProductMPJS.ItemsSource = null;
                            if (ListFindItem.Count() > 0) { lstProductMPJS.ItemsSource = ListFindItem.OrderBy(x => x.ATCL_SIZ_NM).ToList(); }
                            else { lstProductMPJS.ItemsSource = listTagReadMPJS.OrderBy(x => x.ATCL_SIZ_NM).ToList(); }
                        }
                        break;

                    case "규격명":
                        if (!direction)
                        {
                            lstProductMPJS.ItemsSource = null;
                            if (ListFindItem.Count() > 0) { lstProductMPJS.ItemsSource = ListFindItem.OrderByDescending(x => x.ATCL_CAT_NM).ToList(); }
                            else { lstProductMPJS.ItemsSource = listTagReadMPJS.OrderByDescending(x => x.ATCL_CAT_NM).ToList(); }
                        }
                        else
                        {
                            lstProductMPJS.ItemsSource = null;
                            if (ListFindItem.Count() > 0) { lstProductMPJS.ItemsSource = ListFindItem.OrderBy(x => x.ATCL_CAT_NM).ToList(); }
                            else { lstProductMPJS.ItemsSource = listTagReadMPJS.OrderBy(x => x.ATCL_CAT_NM).ToList(); }
                        }
                        break;

                    case "구입일련번호":
                        if (!direction)
                        {
                            lstProductMPJS.ItemsSource = null;
                            if (ListFindItem.Count() > 0) { lstProductMPJS.ItemsSource = ListFindItem.OrderByDescending(x => x.PURC_SNO).ToList(); }
                            else { lstProductMPJS.ItemsSource = listTagReadMPJS.OrderByDescending(x => x.PURC_SNO).ToList(); }
                        }
                        else
                        {
                            lstProductMPJS.ItemsSource = null;
                            if (ListFindItem.Count() > 0) { lstProductMPJS.ItemsSource = ListFindItem.OrderBy(x => x.PURC_SNO).ToList(); }
                            else { lstProductMPJS.ItemsSource = listTagReadMPJS.OrderBy(x => x.PURC_SNO).ToList(); }
                        }
                        break;

                    case "구입일자":
                        if (!direction)
                        {
                            lstProductMPJS.ItemsSource = null;
                            if (ListFindItem.Count() > 0) { lstProductMPJS.ItemsSource = ListFindItem.OrderByDescending(x => x.PURC_YMD).ToList(); }
                            else { lstProductMPJS.ItemsSource = listTagReadMPJS.OrderByDescending(x => x.PURC_YMD).ToList(); }
                        }
                        else
                        {
                            lstProductMPJS.ItemsSource = null;
                            if (ListFindItem.Count() > 0) { lstProductMPJS.ItemsSource = ListFindItem.OrderBy(x => x.PURC_YMD).ToList(); }
                            else { lstProductMPJS.ItemsSource = listTagReadMPJS.OrderBy(x => x.PURC_YMD).ToList(); }
                        }
                        break;

                    case "취득구분":
                        if (!direction)
                        {
                            lstProductMPJS.ItemsSource = null;
                            if (ListFindItem.Count() > 0) { lstProductMPJS.ItemsSource = ListFindItem.OrderByDescending(x => x.CODE_CTN).ToList(); }
                            else { lstProductMPJS.ItemsSource = listTagReadMPJS.OrderByDescending(x => x.CODE_CTN).ToList(); }
                        }
                        else
                        {
                            lstProductMPJS.ItemsSource = null;
                            if (ListFindItem.Count() > 0) { lstProductMPJS.ItemsSource = ListFindItem.OrderBy(x => x.CODE_CTN).ToList(); }
                            else { lstProductMPJS.ItemsSource = listTagReadMPJS.OrderBy(x => x.CODE_CTN).ToList(); }
                        }
                        break;

                    case "상태코드":
                        if (!direction)
                        {
                            lstProductMPJS.ItemsSource = null;
                            if (ListFindItem.Count() > 0) { lstProductMPJS.ItemsSource = ListFindItem.OrderByDescending(x => x.TAG_PROC).ToList(); }
                            else { lstProductMPJS.ItemsSource = listTagReadMPJS.OrderByDescending(x => x.TAG_PROC).ToList(); }
                        }
                        else
                        {
                            lstProductMPJS.ItemsSource = null;
                            if (ListFindItem.Count() > 0) { lstProductMPJS.ItemsSource = ListFindItem.OrderBy(x => x.TAG_PROC).ToList(); }
                            else { lstProductMPJS.ItemsSource = listTagReadMPJS.OrderBy(x => x.TAG_PROC).ToList(); }
                        }
                        break;

                    case "태그번호":
                        if (!direction)
                        {
                            lstProductMPJS.ItemsSource = null;
                            if (ListFindItem.Count() > 0) { lstProductMPJS.ItemsSource = ListFindItem.OrderByDescending(x => x.TAG_ID).ToList(); }
                            else { lstProductMPJS.ItemsSource = listTagReadMPJS.OrderByDescending(x => x.TAG_ID).ToList(); }
                        }
                        else
                        {
                            lstProductMPJS.ItemsSource = null;
                            if (ListFindItem.Count() > 0) { lstProductMPJS.ItemsSource = ListFindItem.OrderBy(x => x.TAG_ID).ToList(); }
                            else { lstProductMPJS.ItemsSource = listTagReadMPJS.OrderBy(x => x.TAG_ID).ToList(); }
                        }
                        break;

                    case "부서":
                        if (!direction)
                        {
                            lstProductMPJS.ItemsSource = null;
                            if (ListFindItem.Count() > 0) { lstProductMPJS.ItemsSource = ListFindItem.OrderByDescending(x => x.DEPT_NM).ToList(); }
                            else { lstProductMPJS.ItemsSource = listTagReadMPJS.OrderByDescending(x => x.DEPT_NM).ToList(); }
                        }
                        else
                        {
                            lstProductMPJS.ItemsSource = null;
                            if (ListFindItem.Count() > 0) { lstProductMPJS.ItemsSource = ListFindItem.OrderBy(x => x.DEPT_NM).ToList(); }
                            else { lstProductMPJS.ItemsSource = listTagReadMPJS.OrderBy(x => x.DEPT_NM).ToList(); }
                        }
                        break;

                    case "구입금액":
                        if (!direction)
                        {
                            lstProductMPJS.ItemsSource = null;
                            if (ListFindItem.Count() > 0) { lstProductMPJS.ItemsSource = ListFindItem.OrderByDescending(x => x.CHG_AMT).ToList(); }
                            else { lstProductMPJS.ItemsSource = listTagReadMPJS.OrderByDescending(x => x.CHG_AMT).ToList(); }
                        }
                        else
                        {
                            lstProductMPJS.ItemsSource = null;
                            if (ListFindItem.Count() > 0) { lstProductMPJS.ItemsSource = ListFindItem.OrderBy(x => x.CHG_AMT).ToList(); }
                            else { lstProductMPJS.ItemsSource = listTagReadMPJS.OrderBy(x => x.CHG_AMT).ToList(); }
                        }
                        break;

                    case "대분류코드":
                        if (!direction)
                        {
                            lstProductMPJS.ItemsSource = null;
                            if (ListFindItem.Count() > 0) { lstProductMPJS.ItemsSource = ListFindItem.OrderByDescending(x => x.ATCL_CAT_NO).ToList(); }
                            else { lstProductMPJS.ItemsSource = listTagReadMPJS.OrderByDescending(x => x.ATCL_CAT_NO).ToList(); }
                        }
                        else
                        {
                            lstProductMPJS.ItemsSource = null;
                            if (ListFindItem.Count() > 0) { lstProductMPJS.ItemsSource = ListFindItem.OrderBy(x => x.ATCL_CAT_NO).ToList(); }
                            else { lstProductMPJS.ItemsSource = listTagReadMPJS.OrderBy(x => x.ATCL_CAT_NO).ToList(); }
                        }
                        break;

                    case "소분류코드":
                        if (!direction)
                        {
                            lstProductMPJS.ItemsSource = null;
                            if (ListFindItem.Count() > 0) { lstProductMPJS.ItemsSource = ListFindItem.OrderByDescending(x => x.ATCL_SIZ_NO).ToList(); }
                            else { lstProductMPJS.ItemsSource = listTagReadMPJS.OrderByDescending(x => x.ATCL_SIZ_NO).ToList(); }
                        }
                        else
                        {
                            lstProductMPJS.ItemsSource = null;
                            if (ListFindItem.Count() > 0) { lstProductMPJS.ItemsSource = ListFindItem.OrderBy(x => x.ATCL_SIZ_NO).ToList(); }
                            else { lstProductMPJS.ItemsSource = listTagReadMPJS.OrderBy(x => x.ATCL_SIZ_NO).ToList(); }
                        }
                        break;

                    case "부서코드":
                        if (!direction)
                        {
                            lstProductMPJS.ItemsSource = null;
                            if (ListFindItem.Count() > 0) { lstProductMPJS.ItemsSource = ListFindItem.OrderByDescending(x => x.DEPT_CODE).ToList(); }
                            else { lstProductMPJS.ItemsSource = listTagReadMPJS.OrderByDescending(x => x.DEPT_CODE).ToList(); }
                        }
                        else
                        {
                            lstProductMPJS.ItemsSource = null;
                            if (ListFindItem.Count() > 0) { lstProductMPJS.ItemsSource = ListFindItem.OrderBy(x => x.DEPT_CODE).ToList(); }
                            else { lstProductMPJS.ItemsSource = listTagReadMPJS.OrderBy(x => x.DEPT_CODE).ToList(); }
                        }
                        break;

                    case "보관장소":
                        if (!direction)
                        {
                            lstProductMPJS.ItemsSource = null;
                            if (ListFindItem.Count() > 0) { lstProductMPJS.ItemsSource = ListFindItem.OrderByDescending(x => x.DEPO_PLC).ToList(); }
                            else { lstProductMPJS.ItemsSource = listTagReadMPJS.OrderByDescending(x => x.DEPO_PLC).ToList(); }
                        }
                        else
                        {
                            lstProductMPJS.ItemsSource = null;
                            if (ListFindItem.Count() > 0) { lstProductMPJS.ItemsSource = ListFindItem.OrderBy(x => x.DEPO_PLC).ToList(); }
                            else { lstProductMPJS.ItemsSource = listTagReadMPJS.OrderBy(x => x.DEPO_PLC).ToList(); }
                        }
                        break;
                }

                _lastHeaderClicked = headerClickedItem;
                _lastDirection = direction;
            }
        }
        private void Sort(string sortBy, bool direction)
        {
        }
        /// <summary>
        /// Opens the detail page for the row selected by the double tap; nothing happens if no row
        /// is selected or while reading or inserting.
        /// </summary>
        private void Item_DoubleTapped(object sender, DoubleTappedRoutedEventArgs e)
        {
            if (isCheckTrigger) return;
            if (isCheckInsert) return;
            ListView _ListView = sender as ListView;
            OBVALIA_Login.TagReadInfo myItem = _ListView.SelectedItem as OBVALIA_Login.TagReadInfo;

            if (myItem == null) return;
            obvalia_ItemDetail = new OBVALIA_ItemDetail(myItem, this);

            obvalia_List_MPJSHH.obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
            obvalia_List_MPJSHH.obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_ItemDetail;
        }

        //Tag 읽는 부분
        private void BrdRead_Tapped(object sender, TappedRoutedEventArgs e)
        {
            // One button toggles reading on and off; the label text found inside it is passed
            // along so that it can switch between "정지" and "읽기".
            if (isCheckInsert) return;
            TextBlock txtblockRead = Define.FindChild<TextBlock>(btnRead, "txtRead");
            if (!isCheckTrigger)
            {
                Read_Tag(txtblockRead);
            }
            else
            {
                Stop_Tag(txtblockRead);
            }
        }

        /// <summary>
        /// Sets isCheckTrigger before it starts the inventory, so the timers begin processing at
        /// once. It then hides next, option, delete and close on the UI thread, leaving only stop
        /// available.
        /// </summary>
        async private void Read_Tag(TextBlock getTextBlock)
        {
            this.isSound = false;
            isCheckTrigger = true;

            this.InventoryStart();

            await CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, () =>
            {
                getTextBlock.Text = "정지";

                this.brdNext.Visibility = Visibility.Collapsed;
                this.brdOption.Visibility = Visibility.Collapsed;
                this.brdDelete.Visibility = Visibility.Collapsed;
                this.brdClose.Visibility = Visibility.Collapsed;
            });
        }

        /// <summary>
        /// Clears the flag first so that the watchdog timer does not restart the inventory stopped
        /// on the next line. The hidden buttons are restored.
        /// </summary>
        async private void Stop_Tag(TextBlock getTextBlock)
        {
            isCheckTrigger = false;

            this.InventoryStop();

            await CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, () =>
            {
                getTextBlock.Text = "읽기";

                this.brdNext.Visibility = Visibility.Visible;
                this.brdOption.Visibility = Visibility.Visible;
                this.brdDelete.Visibility = Visibility.Visible;
                this.brdClose.Visibility = Visibility.Visible;
            });
        }


        /// <summary>
        /// Handles raw tag reports from the reader, which may arrive off the UI thread. Reports
        /// with the required length and marker play the sound once. Their ID is decoded and
        /// appended to listTagIDReading, and the 500 ms timer turns those IDs into rows.
        /// </summary>
        async private void readercs_TagReported(object sender, string e)
        {
            // Any report, even an empty one, counts as reader activity for InventoryStartAndStop.
            this.isCheckTagData = true;
            if (e != "")
            {
                await CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, async () =>
                {
                    // A length of at least 36 keeps both substrings below in range: Substring(22,
                    // 14) needs 22 + 14 = 36 characters.
                    if (e.Length >= 36 && e.Contains("05410D"))
                    {
                        await CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, () =>
                        {
                            if (!this.isSound)
                            {
                                this.isSound = true;

                                this.TagReadingSound.Play();
                            }
                        });

                        await CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, () =>
                        {
                            // Guards against re-entry while an ID is being decoded and stored.
                            if (!this.isSaveTagItem)
                            {
                                this.isSaveTagItem = true;

                                // Characters 10 to 21 are 12 hex digits that BinaryTag expands
                                // into 48 bits; characters 22 to 35 are kept as they are.
                                string hexTag = e.Substring(10, 12);
                                string getId = e.Substring(22, 14);

                                string binaryTag = BinaryTag(hexTag);
                                string tagItem = IncodingTag(binaryTag);

                                // Twelve hex digits give 48 bits, IncodingTag turns them into 8
                                // characters, and the 14 kept characters follow: 8 + 14 = 22.
                                string ProductTagID = tagItem + getId;  //읽어온 태그를 저장할 변수

                                // Up to 30 new IDs are collected; the report after that clears the
                                // list and the counter and is itself dropped. IDs already copied
                                // into listTagReadSave are unaffected.
                                if (this.tagIdCount < 30)
                                {
                                    var findtag = this.listTagIDReading.Where(w => w.tagID == ProductTagID).ToList();

                                    // A repeated ID is skipped. A length other than 22 means some
                                    // group did not decode in BinaryTag or IncodingTag, and that
                                    // ID is skipped as well.
                                    if (findtag.Count() == 0 && ProductTagID.Length == 22)
                                    {
                                        TagReadingInfo insertItem = new TagReadingInfo();

                                        insertItem.tagID = ProductTagID;
                                        insertItem.isCheckTag = false;

                                        this.listTagIDReading.Add(insertItem);
                                        this.tagIdCount = this.tagIdCount + 1;
                                    }
                                }
                                else
                                {
                                    this.listTagIDReading.Clear();
                                    this.tagIdCount = 0;
                                }
                                this.isSaveTagItem = false;
                            }
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Expands the first 12 characters into 4-bit groups, one per uppercase hex digit. For
        /// example, "0A" gives "00001010", and 12 valid digits give 48 characters. A lowercase or
        /// other character adds nothing, so the result is shorter.
        /// </summary>
        private string BinaryTag(string getFirstTag)
        {
            string getBinaryTag = null;

            // Exactly 12 characters are read, so the input must be at least 12 long; the tag
            // handler always passes a 12-character substring.
            for (int i = 0; i < 12; i++)
            {
                switch (getFirstTag.Substring(i, 1))
                {
                    case "0":
                        getBinaryTag += "0000";
                        break;
                    case "1":
                        getBinaryTag += "0001";
                        break;
                    case "2":
                        getBinaryTag += "0010";
                        break;
                    case "3":
                        getBinaryTag += "0011";
                        break;
                    case "4":
                        getBinaryTag += "0100";
                        break;
                    case "5":
                        getBinaryTag += "0101";
                        break;
                    case "6":
                        getBinaryTag += "0110";
                        break;
                    case "7":
                        getBinaryTag += "0111";
                        break;
                    case "8":
                        getBinaryTag += "1000";
                        break;
                    case "9":
                        getBinaryTag += "1001";
                        break;
                    case "A":
                        getBinaryTag += "1010";
                        break;
                    case "B":
                        getBinaryTag += "1011";
                        break;
                    case "C":
                        getBinaryTag += "1100";
                        break;
                    case "D":
                        getBinaryTag += "1101";
                        break;
                    case "E":
                        getBinaryTag += "1110";
                        break;
                    case "F":
                        getBinaryTag += "1111";
                        break;
                }

            }

            return getBinaryTag;
        }

        /// <summary>
        /// Reads 8 consecutive 6-bit groups at offsets 0, 6, 12 and so on up to 42, which needs at
        /// least 48 characters. Each group is mapped through the table: codes 000001 to 011010 give
        /// A to Z and codes 110000 to 111001 give 0 to 9. A group outside those ranges adds
        /// nothing, which shortens the result below 8 characters. For example, "000001110001" gives
        /// "A1".
        /// </summary>
        private string IncodingTag(string getBinaryTag)
        {
            string getIncodingString = null;

            int i = 0;

            for (int z = 0; z < 8; z++)
            {
                switch (getBinaryTag.Substring(i, 6))
                {
                    case "000001":
                        getIncodingString += "A";
                        break;
                    case "000010":
                        getIncodingString += "B";
                        break;
                    case "000011":
                        getIncodingString += "C";
                        break;
                    case "000100":
                        getIncodingString += "D";
                        break;
                    case "000101":
                        getIncodingString += "E";
                        break;
                    case "000110":
                        getIncodingString += "F";
                        break;
                    case "000111":
                        getIncodingString += "G";
                        break;
                    case "001000":
                        getIncodingString += "H";
                        break;
                    case "001001":
                        getIncodingString += "I";
                        break;
                    case "001010":
                        getIncodingString += "J";
                        break;
                    case "001011":
                        getIncodingString += "K";
                        break;
                    case "001100":
                        getIncodingString += "L";
                        break;
                    case "001101":
                        getIncodingString += "M";
                        break;
                    case "001110":
                        getIncodingString += "N";
                        break;
                    case "001111":
                        getIncodingString += "O";
                        break;
                    case "010000":
                        getIncodingString += "P";
                        break;
                    case "010001":
                        getIncodingString += "Q";
                        break;
                    case "010010":
                        getIncodingString += "R";
                        break;
                    case "010011":
                        getIncodingString += "S";
                        break;
                    case "010100":
                        getIncodingString += "T";
                        break;
                    case "010101":
                        getIncodingString += "U";
                        break;
                    case "010110":
                        getIncodingString += "V";
                        break;
                    case "010111":
                        getIncodingString += "W";
                        break;
                    case "011000":
                        getIncodingString += "X";
                        break;
                    case "011001":
                        getIncodingString += "Y";
                        break;
                    case "011010":
                        getIncodingString += "Z";
                        break;
                    case "110000":
                        getIncodingString += "0";
                        break;
                    case "110001":
                        getIncodingString += "1";
                        break;
                    case "110010":
                        getIncodingString += "2";
                        break;
                    case "110011":
                        getIncodingString += "3";
                        break;
                    case "110100":
                        getIncodingString += "4";
                        break;
                    case "110101":
                        getIncodingString += "5";
                        break;
                    case "110110":
                        getIncodingString += "6";
                        break;
                    case "110111":
                        getIncodingString += "7";
                        break;
                    case "111000":
                        getIncodingString += "8";
                        break;
                    case "111001":
                        getIncodingString += "9";
                        break;
                }
                // The offset advances by one group per pass, whether or not the group matched.
                i = i + 6;

            }
            return getIncodingString;
        }

        /// <summary>
        /// Lets the sled's physical button toggle reading in the same way as the on-screen read
        /// button. Only presses in BUTTON mode count, releases are ignored, and the trigger does
        /// nothing during a survey write or in the unregistered view.
        /// </summary>
        private void readercs_TriggerStatusChanged(object sender, SledTriggerStatusChangedArgs e)
        {
            if (isCheckInsert) return;
            if (isCheckNonMPJS) return;
            if (e.mode == TriggerMode.BUTTON)
            {
                if (!this.isCheckTrigger)
                {
                    if (e.status == TriggerStatus.PRESS)
                    {
                        // The dispatcher call is not awaited, so the handler returns at once while
                        // Read_Tag runs on the UI thread.
                        CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                        {
                            TextBlock txtblockRead = Define.FindChild<TextBlock>(btnRead, "txtRead");

                            Read_Tag(txtblockRead);
                        });
                    }
                }
                else
                {
                    if (e.status == TriggerStatus.PRESS)
                    {
                        CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                        {
                            TextBlock txtblockRead = Define.FindChild<TextBlock>(btnRead, "txtRead");

                            Stop_Tag(txtblockRead);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// A failure to open the reader is caught and reported in a message box; construction then
        /// goes on to SD_Connect and the timers.
        /// </summary>
        public void RFOpen()
        {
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
        /// When a connection succeeds, the sled is woken, and the barcode connection is made only
        /// if the wake call returns ERROR_SUCCESS. A "DisconnectedSocket" message is ignored, and
        /// any exception in the handler is swallowed.
        /// </summary>
        async private void readercs_ConnectionStatusChanged(object sender, SledConnectionStatusArgs e)
        {
            try
            {
                if (e.message != "DisconnectedSocket")
                {
                    await CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, () =>
                    {
                        if (e.status == ConnectionStatus.CONNECTED)
                        {
                            // Window를 TouchLess 상태로 깨우기
                            int resultGetCode = readercs.SD_SetSledWakeUp();
                            if (resultGetCode == (int)ExceptionType.ERROR_SUCCESS)
                            {
                                //Window를 TouchLess 상태로 깨운 후 ConnectBarcode 실행
                                readercs.SD_ConnectBarcode();
                            }
                        }
                    });
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// A sled disconnect with any message other than "Disconnected Success" triggers the same
        /// wake-and-connect-barcode sequence. A CONNECTED status carrying that message
        /// deinitializes the RFID service instead. Exceptions are swallowed.
        /// </summary>
        async private void readercs_SledConnectionStatusChanged(object sender, SledConnectionStatusArgs e)
        {
            try
            {
                await CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, () =>
                {
                    if (e.status == ConnectionStatus.DISCONNECTED && e.message != "Disconnected Success")
                    {
                        // Window를 TouchLess 상태로 깨우기
                        int resultGetCode = readercs.SD_SetSledWakeUp();
                        if (resultGetCode == (int)ExceptionType.ERROR_SUCCESS)
                        {
                            //Window를 TouchLess 상태로 깨운 후 ConnectBarcode 실행
                            readercs.SD_ConnectBarcode();
                        }
                    }
                    else if (e.status == ConnectionStatus.CONNECTED && e.message == "Disconnected Success")
                    {
                        // RF모듈을 Deinitialize 할 때.
                        readercs.SD_SetRfidServiceDeinitialize();
                    }
                });
            }
            catch (Exception ex)
            {
            }
        }

        public void SDDisconnect()
        {
            readercs.SD_Disconnect();
        }
        public void InventoryStart()
        {
            // Inventory runs with turbo mode on and selects all tags; InventoryStartAndStop calls
            // this again after a stop when the reader has gone quiet.
            readercs.RF_PerformInventory(TurboMode.ON, Selection.ALL);
        }

        public void InventoryStop()
        {
            readercs.RF_StopInventory();
        }

        /// <summary>
        /// Allows the next valid tag report to play the sound again.
        /// </summary>
        private void TagReadingSound_MediaEnded(object sender, RoutedEventArgs e)
        {
            this.isSound = false;
        }

        /// <summary>
        /// Timer callback: it does nothing until at least one ID has been read and a read is
        /// active, then runs the lookup on the UI thread because the lookup updates bound controls.
        /// </summary>
        async private void ItemsSourceSettingAsync(object sender) //백태스크 작동
        {
            if (listTagIDReading.Count == 0) return;
            if (!isCheckTrigger) return;

            await CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, () =>
            {
                LoadTagItemsSource();
            });
        }

        /// <summary>
        /// Looks up each read ID that has not been processed yet and appends the matching rows to
        /// the bound list. The isSourceSetting flag makes a callback that arrives during a lookup
        /// skip its turn. This loop and the tag handler's list edits both run on the UI dispatcher,
        /// so listTagIDReading does not change mid-iteration.
        /// </summary>
        private void LoadTagItemsSource()
        {
            if (!this.isSourceSetting)
            {
                this.isSourceSetting = true;

                var getItem = this.listTagIDReading;
                if (getItem.Count() > 0 && getItem != null)
                {
                    string filepath_MasterDB = System.IO.Path.Combine(Define.startupPath_App, "MASTER");

                    using (SQLiteConnection conn = new SQLiteConnection(filepath_MasterDB, false))
                    {
                        string query = "";
                        string sqlConnect = string.Format("ATTACH '{0}\\RFIDDB' AS RFIDDB", Define.startupPath_App);
                        conn.Execute(sqlConnect);
                        string sqlConnect2 = string.Format("ATTACH '{0}\\PDADB' AS PDADB", Define.startupPath_App);
                        conn.Execute(sqlConnect2);

                        foreach (var gettagItem in getItem)
                        {
                            // Each ID is recorded before its query runs, so an ID whose query
                            // returns no rows is not queried again until ShowMessageDel clears the
                            // record.
                            if (listTagReadSave.Where(w => w.tagID == gettagItem.tagID).Count() < 1)
                            {
                                this.listTagReadSave.Add(gettagItem);

                                // An ID already shown in the list is recorded but not queried
                                // again.
                                if (listTagReadMPJS.Where(w => w.TAG_ID == gettagItem.tagID).Count() < 1)
                                {
                                    // Single quotes in the ID are doubled so that it stays inside
                                    // the SQL string literal of SQL_JMJS_LIST1.
                                    query = string.Format(SQL_JMJS_LIST1, gettagItem.tagID.Replace("'", "''"));

                                    SQLiteCommand command = conn.CreateCommand(query);

                                    if (command != null)
                                    {
                                        listSaveProductTagID = command.ExecuteQuery<OBVALIA_Login.TagReadInfo>();

                                        if (listSaveProductTagID.Count() > 0)
                                        {
                                            foreach (var item in listSaveProductTagID)
                                            {
                                                // Rows from this page's department are black and all
                                                // others red; the color then decides below whether a
                                                // row is added when isOtherDeptCheck is false.
                                                if (strDeptCode != item.DEPT_CODE)
                                                {
                                                    item.foregroundColor = "Red";
                                                }
                                                else
                                                {
                                                    item.foregroundColor = "Black";
                                                }

                                                if (!isOtherDeptCheck)
                                                {
                                                    if (item.foregroundColor == "Black")
                                                    {
                                                        listTagReadMPJS.Add(item);
                                                    }
                                                }
                                                else
                                                {
                                                    listTagReadMPJS.Add(item);
                                                }
                                                // Rebinding to listTagReadMPJS also replaces a
                                                // sorted or searched view, so new reads always bring
                                                // the full target list back.
                                                lstProductMPJS.ItemsSource = listTagReadMPJS;
                                                txtCountMPJS.Text = listTagReadMPJS.Count.ToString();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                this.isSourceSetting = false;
            }
        }

        /// <summary>
        /// Filters the active source in three stages: category name, then department name, then
        /// purchase serial, moving on only when a stage finds nothing. For example, text that
        /// matches no ATCL_CAT_NM but does match some DEPT_NM shows the department matches. Every
        /// row is unchecked first.
        /// </summary>
        private void TxbSearchItemMPJS_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (isCheckTrigger) return;
            if (isCheckInsert) return;
            isCheckSelectAll = false;

            if (isCheckSaveList)
            {
                if (listProductInfoMPJS.Count() < 1) return;

                // The unregistered list is the source while it is loaded; the target list is used
                // otherwise.
                listProductInfoMPJS.Where(i => i.ischecked = false).ToList();
                ListFindItem = listProductInfoMPJS.Where(w => w.ATCL_CAT_NM.Contains(txbItem.Text)).ToList();                                           //물품이 있으면 아이템 검색 위주로 나오고
                if (ListFindItem.Count() == 0) ListFindItem = listProductInfoMPJS.Where(w => w.DEPT_NM.Contains(txbItem.Text)).ToList();                //부서가 있으면 부서 검색 위주로 나오고
                if (ListFindItem.Count() == 0) ListFindItem = listProductInfoMPJS.Where(w => w.PURC_SNO.Contains(txbItem.Text)).ToList();               //구입시리얼이 있으면 구입시리얼 검색 위주로 나오고

                if (ListFindItem.Count() > 0)
                {
                    lstProductMPJS.ItemsSource = null;
                    lstProductMPJS.ItemsSource = ListFindItem;
                    txtCountMPJS.Text = ListFindItem.Count.ToString();
                }
                else
                {
                    lstProductMPJS.ItemsSource = null;
                    txtCountMPJS.Text = ListFindItem.Count.ToString();
                }

                // Empty text matches every row in the first stage, so the full list is bound
                // directly and ListFindItem ends up holding every row.
                if (txbItem.Text == "")
                {
                    lstProductMPJS.ItemsSource = null;
                    lstProductMPJS.ItemsSource = listProductInfoMPJS;
                    txtCountMPJS.Text = listProductInfoMPJS.Count.ToString();
                }
            }
            else
            {
                if (listTagReadMPJS.Count() < 1) return;

                listTagReadMPJS.Where(i => i.ischecked = false).ToList();
                ListFindItem = listTagReadMPJS.Where(w => w.ATCL_CAT_NM.Contains(txbItem.Text)).ToList();                                           //물품이 있으면 아이템 검색 위주로 나오고
                if (ListFindItem.Count() == 0) ListFindItem = listTagReadMPJS.Where(w => w.DEPT_NM.Contains(txbItem.Text)).ToList();                //부서가 있으면 부서 검색 위주로 나오고
                if (ListFindItem.Count() == 0) ListFindItem = listTagReadMPJS.Where(w => w.PURC_SNO.Contains(txbItem.Text)).ToList();               //구입시리얼이 있으면 구입시리얼 검색 위주로 나오고

                if (ListFindItem.Count() > 0)
                {
                    lstProductMPJS.ItemsSource = null;
                    lstProductMPJS.ItemsSource = ListFindItem;
                    txtCountMPJS.Text = ListFindItem.Count.ToString();
                }
                else
                {
                    lstProductMPJS.ItemsSource = null;
                    txtCountMPJS.Text = ListFindItem.Count.ToString();
                }

                if (txbItem.Text == "")
                {
                    lstProductMPJS.ItemsSource = null;
                    lstProductMPJS.ItemsSource = listTagReadMPJS;
                    txtCountMPJS.Text = listTagReadMPJS.Count.ToString();
                }
            }
        }

        private void TxbBattery_Tapped(object sender, TappedRoutedEventArgs e)
        {
            GetBattery();
        }

        /// <summary>
        /// The battery is queried only while no read is running; the result arrives through
        /// readercs_BatteryStatusChecked.
        /// </summary>
        private void GetBattery()
        {
            if (isCheckTrigger) return;
            //배터리 잔량 체크
            readercs.SD_GetBatteryStatus();
        }

        /// <summary>
        /// Level reports that arrive during a read are dropped, so the label changes only when no
        /// inventory is running.
        /// </summary>
        async private void readercs_BatteryStatusChecked(object sender, int level)
        {
            try
            {
                // SDK에서 발생하는 Event는 메인스레드(UI)가 아니다.
                if (!isCheckTrigger)
                {
                    await CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, () =>
                    {
                        txbBattery.Text = "RFID 배터리 : " + level + "%";
                    });
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Watchdog for the running inventory. About 0.1 s after each tick it clears
        /// isCheckTagData, waits another 0.1 s, and restarts the inventory with a stop and a start
        /// if no tag report came in and reading is still on.
        /// </summary>
        async private void InventoryStartAndStop(object sender)
        {
            await Task.Delay(TimeSpan.FromSeconds(0.1)); //인벤토리 읽는 시간 주기
            if (isCheckTrigger)
            {
                isCheckTagData = false;
                await Task.Delay(TimeSpan.FromSeconds(0.1)); //인벤토리 읽는 시간 주기
                // isCheckTrigger is checked again because Stop_Tag may have run during the second
                // delay; otherwise a stopped read would be started again.
                if (!isCheckTagData && isCheckTrigger)
                {
                    InventoryStop();
                    InventoryStart();
                }
            }
        }
    }
}
