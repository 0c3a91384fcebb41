/*
 * Runs an ad-hoc inventory check of one department's items with a sled RFID reader. Once a
 * department is chosen, a SQLite query loads that department's items into listProductInfoSSJS with
 * every row coloured Red, and the list view shows them. While a read runs, each tag report is
 * decoded into a 22-character ID and queued once in listTagIDReading. Every 500 ms a timer hands
 * the queue to CheckReadTags on the UI thread, which turns matching rows Black and counts them.
 * isCheckTrigger is the shared flag for a running read, and most actions return early while it is
 * true. Black rows can be written to the EXCEL table, and closing stops reading, disconnects the
 * sled and closes RF before returning to the main dialog.
 */
using Bluebird.Rfid.WinRTCom.CS;
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Windows.ApplicationModel.Core;
using Windows.Storage;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Popups;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;

// 빈 페이지 항목 템플릿에 대한 설명은 http://go.microsoft.com/fwlink/?LinkId=234238에 나와 있습니다.

namespace RFIDIM_Mobile
{
    /// <summary>
    /// 자체적으로 사용하거나 프레임 내에서 탐색할 수 있는 빈 페이지입니다.
    /// </summary>
    public sealed partial class OBVALIA_List_SSJS : Page
    {
        /// <summary>
        /// Child pages are created on demand and shown by swapping the login window's Content. Each
        /// receives this page so it can reach back into its public members.
        /// </summary>
        private OBVALIA_Dept_CE obvalia_Dept_CE;
        private OBVALIA_Option obvalia_Option;
        private OBVALIA_ItemDetail obvalia_ItemDetail;

        /// <summary>
        /// Items loaded for the chosen department. foregroundColor carries the read state: "Red"
        /// means not yet read and "Black" means its tag has been read. SaveListProduct replaces
        /// this list with a new object, so anything holding the old reference sees stale rows.
        /// </summary>
        public List<OBVALIA_Login.TagReadInfo> listProductInfoSSJS = new List<OBVALIA_Login.TagReadInfo>();
        public List<OBVALIA_Login.TagReadInfo> listExcelSave = new List<OBVALIA_Login.TagReadInfo>();
        public List<OBVALIA_Login.TagReadInfo> listSelectedItem = new List<OBVALIA_Login.TagReadInfo>();
        /// <summary>
        /// Decoded tag IDs seen since the last load, each ID added once. isCheckTag records whether
        /// CheckReadTags has already matched that ID against the item list, so no ID is matched
        /// twice.
        /// </summary>
        public List<OBVALIA_Mobile_CEDlg.TagReadingInfo> listTagIDReading = new List<OBVALIA_Mobile_CEDlg.TagReadingInfo>();//태그 인식 목록

        private bool isCheckSelectAll = false;
        /// <summary>
        /// True while the list view shows only unread (Red) rows. It is flipped by
        /// BrdProductCheckAndUncheck_Tapped.
        /// </summary>
        bool isProductCheckAndUncheck = false;
        private bool isSaveTagItem = false;
        /// <summary>
        /// True while an inventory read runs. Read_Tag sets it, and Stop_Tag and ProgramClose clear
        /// it. Sorting, searching, department choice, the unread toggle and battery queries refuse
        /// to act while it is true, and the timer only matches tags while it is true.
        /// </summary>
        private bool isCheckTrigger = false;

        /// <summary>
        /// Keeps the read sound from restarting on every tag report. It is set when the sound
        /// starts and cleared when the media ends or a new read begins.
        /// </summary>
        private bool isSound = false;
        bool bApplicationFirstConnection = false;
        public Border borderTitle;
        public OBVALIA_Mobile_CEDlg obvalia_Mobile_CEDlg;
        /// <summary>
        /// Loading items, starting a read and handling the hardware trigger all stay inactive until
        /// this is true.
        /// </summary>
        public bool isCheckDept = false;                // 부서코드 선택 유무
        public bool isOtherDeptCheck = false;         // 보유부서 수정 유무
        /// <summary>
        /// Formatted into Define.SQL_NBJS_LIST2 to build the query that loads this department's
        /// items.
        /// </summary>
        public string strDeptCode = "";                   // 수시조사 부서 코드
        private List<OBVALIA_Login.TagReadInfo> listSelectAllItem = new List<OBVALIA_Login.TagReadInfo>();

        public int ssjsoption1 = 1;
        public int ssjsoption2 = 1;
        public int ssjsoption3 = 1;

        bool isView_Tooltip = false;//툴팁 보이기, 감추기

        /// <summary>
        /// The filtered subset currently shown in place of the full list, holding either search
        /// hits or the unread rows. When it has rows, header sorting works on it rather than on
        /// listProductInfoSSJS.
        /// </summary>
        private List<OBVALIA_Login.TagReadInfo> ListFindItem = new List<OBVALIA_Login.TagReadInfo>();

        /// <summary>
        /// Number of rows turned Black since the last load. SaveListProduct resets it to 0, and it
        /// is shown in txtCheckCount while the full list is displayed.
        /// </summary>
        public int productCount = 0;//인식된 물품 개수

        /// <summary>
        /// Public aliases to XAML controls, assigned in the constructor so other pages holding this
        /// page can update the counts, title and list.
        /// </summary>
        public TextBlock textCheckCount;//수시조사 물품 수량 표현 (선택안되있는거)
        public TextBlock textProductCount;//수시조사 물품 수량 표현 (전체)
        public ListView listProductSSJS; // 수시조사 물품 ListView

        /// <summary>
        /// Reader wrapper, created and wired to its events in the second constructor and shut down
        /// in ProgramClose.
        /// </summary>
        RfidReaderCs readercs;//RFID 전역변수
        /// <summary>
        /// Calls ItemsSourceSettingAsync on a thread-pool thread every 500 ms, from construction
        /// until ProgramClose disposes it.
        /// </summary>
        private System.Threading.Timer thread_LoadItemSource;

        /// <summary>
        /// The last sorted header and its direction together decide whether the next tap on the
        /// same header sorts ascending.
        /// </summary>
        Windows.UI.Xaml.Controls.GridViewHeaderItem _lastHeaderClicked;//마지막으로 Header Item 클릭했는지
        bool _lastDirection;//Sort Desc / Asc 

        /// <summary>
        /// Builds only the XAML. The reader, its event handlers and the timer are set up by the
        /// other constructor, so with this one alone readercs stays null.
        /// </summary>
        public OBVALIA_List_SSJS()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Takes the main dialog so the page can return to it and copy its battery text. Reader
        /// events are wired before RFOpen and SD_Connect so status events raised while connecting
        /// are handled. The timer starts last, with its first tick after 500 ms.
        /// </summary>
        public OBVALIA_List_SSJS(OBVALIA_Mobile_CEDlg inputCEDlg) : this()
        {
            obvalia_Mobile_CEDlg = inputCEDlg;
            txbBattery.Text = inputCEDlg.texbBattery.Text;

            borderTitle = brdTitle;
            textCheckCount = txtCheckCount;
            textProductCount = txtProductCount;
            listProductSSJS = lstProductSSJS;

            readercs = new RfidReaderCs();
            readercs.TagReported += readercs_TagReported;
            readercs.TriggerStatusChanged += readercs_TriggerStatusChanged;
            readercs.ConnectionStatusChanged += readercs_ConnectionStatusChanged;
            readercs.SledConnectionStatusChanged += readercs_SledConnectionStatusChanged;
            readercs.BatteryStatusChecked += readercs_BatteryStatusChecked;
            RFOpen();
            readercs.SD_Connect();

            thread_LoadItemSource = new System.Threading.Timer(ItemsSourceSettingAsync, null, 500, 500);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        /// <summary>
        /// 종료 버튼 클릭시 물품검색창 종료
        /// </summary>
        private void BrdEnd_Tapped(object sender, TappedRoutedEventArgs e)
        {

            ProgramClose();

        }

        /// <summary>
        /// 종료 버튼 클릭시 물품검색창 종료 (Task)
        /// </summary>
        private async void ProgramClose()
        {
            MessageDialog msgDlg = new MessageDialog("현재창을 종료합니다.");//수시조사 종료할 때 물어보는 창
            msgDlg.Commands.Clear();
            msgDlg.Commands.Add(new UICommand() { Label = "확인", Id = 0 });
            msgDlg.Commands.Add(new UICommand() { Label = "취소", Id = 1 });

            var command = await msgDlg.ShowAsync();

            // Cancel (Id 1) falls through, leaving the page, the timer and the reader as they
            // were.
            if ((int)command.Id == 0)
            {
                thread_LoadItemSource.Dispose();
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
                isCheckTrigger = false;
                // Only the tag and trigger handlers are detached here; the connection and battery
                // handlers stay attached to readercs.
                readercs.TagReported -= readercs_TagReported;
                readercs.TriggerStatusChanged -= readercs_TriggerStatusChanged;

                obvalia_Mobile_CEDlg.obvalia_Login.DBFileCopy_ToPicture();

                // The main dialog shows the last battery level this page received.
                obvalia_Mobile_CEDlg.texbBattery.Text = txbBattery.Text;

                // Content is cleared before the new page is assigned, the pattern every page
                // switch in this class follows.
                obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
                obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_Mobile_CEDlg;
            }
        }


        /// <summary>
        /// 엑셀 버튼 클릭시 엑셀파일에 내용 저장
        /// </summary>
        private void BrdExcel_Tapped(object sender, TappedRoutedEventArgs e)
        {
            // An empty list means nothing has been loaded yet, so the user is told to pick a
            // department and load items first.
            if (listProductInfoSSJS.Count() < 1)
            {
                //물품이 없을 시
                var msgbox = MessageBox.Show("부서 선택후 물품조회를 눌러주세요.", txbTopName.Text);
                return;
            }

            // Only rows whose tags were read (Black) are candidates for saving.
            var getSearchItem = (from w in listProductInfoSSJS
                                 where w.foregroundColor == "Black"
                                 select w).ToList();

            // Also refuses when the list view is unbound, which happens after a search with no
            // hits, even if read rows exist.
            if (getSearchItem.Count() < 1 || lstProductSSJS.ItemsSource == null)
            {
                var msgbox = MessageBox.Show("저장할 물품이 없습니다.", txbTopName.Text);
            }
            else
            {
                // Counts only inserts that ran without an exception. Rows skipped as already
                // stored and inserts that failed are not included, so the message can show fewer
                // items than there are Black rows.
                int Count = 0;//저장된 물품 갯수 확인용

                //엑셀 저장
                string query = null;
                string datadir = Path.Combine(Define.startupPath_App, "MASTER");
                

                // Opens the MASTER database and attaches PDADB from the same folder, so statements
                // on this connection can reach its tables through the PDADB prefix.
                using (var conn = new SQLiteConnection(datadir))
                {
                    //DB 가져오기
                    query = string.Format("ATTACH '{0}\\PDADB' AS PDADB", Define.startupPath_App);
                    conn.Execute(query);

                    //테이블 검색
                    query = "select * from EXCEL";
                    SQLiteCommand cmd = conn.CreateCommand(query);
                    // Read once before the loop, so rows inserted during this pass are not part of
                    // the duplicate check for later rows.
                    List<OBVALIA_Login.ExcelTag> listItem = cmd.ExecuteQuery<OBVALIA_Login.ExcelTag>();

                    //insert 리스트 
                    foreach (var getItem in listProductInfoSSJS)
                    {
                        if (getItem.foregroundColor == "Black")
                        {
                            // A row counts as already saved when some stored TAG_ID contains this
                            // item's TAG_ID as a substring. For example, a stored "AB123" skips an
                            // item whose TAG_ID is "123".
                            if (listItem.Where(w => w.TAG_ID.Contains(getItem.TAG_ID)).Count() < 1)
                            {
                                try
                                {
                                    // The insert statement is built from PURC_SNO, not from
                                    // TAG_ID. Any exception is swallowed and the loop moves on to
                                    // the next row.
                                    query = string.Format(Define.SQL_EXCEL_SET, getItem.PURC_SNO);
                                    conn.Execute(query);
                                    Count++;
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }

                var msg = MessageBox.Show(Count.ToString() + "건의 물품을 저장 했습니다.\n(이전에 저장한 태그 제외)", txbTopName.Text);//저장 몇 건 했는지 보여줌

                // Runs after the using block has closed the connection, so the inserts are
                // finished before DBFileCopy_ToPicture is called.
                obvalia_Mobile_CEDlg.obvalia_Login.DBFileCopy_ToPicture();
            }
        }


        /// <summary>
        /// 부서 선택 (버튼 클릭시)
        /// </summary>
        private void BrdDeptChoice_Tapped(object sender, TappedRoutedEventArgs e)
        {
            // The department cannot be changed while a read is running.
            if (isCheckTrigger)
                return;

            // The department page receives the department-name text block and this page, and is
            // shown in place of this one.
            obvalia_Dept_CE = new OBVALIA_Dept_CE(txtDeptNamessjs, this);
            obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
            obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_Dept_CE;

        }


        /// <summary>
        /// 옵션 (버튼 클릭시)
        /// </summary>
        private void BrdOption_Tapped(object sender, TappedRoutedEventArgs e)
        {
            // Shown in place of this page with no isCheckTrigger check of its own; during a read
            // its button is hidden by Read_Tag instead.
            obvalia_Option = new OBVALIA_Option(this);
            obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
            obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_Option;
        }


        /// <summary>
        /// 물품조사 (버튼 클릭시)
        /// </summary>
        private void BrdGumsussjs_Tapped(object sender, TappedRoutedEventArgs e)
        {
            // Three cases are handled: no department chosen, items already loaded (confirm and
            // reload), or the first load.
            if (!isCheckDept)
            {
                //부서 선택시
                var msgbox = MessageBox.Show("부서를 선택해 주세요.", "수시조사");
            }
            else if (listProductInfoSSJS.Count() != 0)
            {
                // Reloading discards the read progress, so NewProductSave asks before doing it.
                NewProductSave();
            }
            else//수시조사 최초 시작
            {
                var getQuery = string.Format(Define.SQL_NBJS_LIST2, strDeptCode);
                SaveListProduct(getQuery);
            }
        }

        /// <summary>
        /// 물품조사 저장
        /// </summary>
        private async void NewProductSave()
        {
            // On confirm, the counters, the item list, the read-tag queue and the filter are all
            // cleared before reloading, so tags read earlier must be read again.
            MessageDialog msgDlg = new MessageDialog("물품조회를 다시 시작합니다. 작업중인 데이터는 삭제됩니다.");//수시조사 새로 시작할 때
            msgDlg.Commands.Clear();
            msgDlg.Commands.Add(new UICommand() { Label = "확인", Id = 0 });
            msgDlg.Commands.Add(new UICommand() { Label = "취소", Id = 1 });

            var command = await msgDlg.ShowAsync();

            if ((int)command.Id == 0)
            {
                txtProductCount.Text = "0";
                txtCheckCount.Text = "0";

                // The queue is cleared too. Otherwise tags already queued would be skipped as
                // duplicates by the tag handler and never matched against the new list.
                listProductInfoSSJS.Clear();
                listTagIDReading.Clear();
                ListFindItem.Clear();

                //수시조사 저장
                string getQuery = string.Format(Define.SQL_NBJS_LIST2, strDeptCode);
                SaveListProduct(getQuery);
            }
        }


        /// <summary>
        /// 수시조사 리스트 (버튼 클릭시)
        /// </summary>
        private void SaveListProduct(string inputQuery)
        {
            // Attaches RFIDDB to the MASTER connection, runs the given query into a new list and
            // makes that list the current one. An empty result only shows a message.
            string datadir = Path.Combine(Define.startupPath_App, "MASTER");

            //DB 가져오기
            using (var conn = new SQLiteConnection(datadir))
            {
                //DB 가져오기
                var query = string.Format("ATTACH '{0}\\RFIDDB' AS RFIDDB", Define.startupPath_App);
                conn.Execute(query);

                SQLiteCommand cmd = conn.CreateCommand(inputQuery);
                // This replaces the list object, while ItemsSource keeps pointing at the old one
                // until it is rebound below.
                listProductInfoSSJS = cmd.ExecuteQuery<OBVALIA_Login.TagReadInfo>();
            }

            //검색된 결과가 없을 때 메시지 띄우기
            if (listProductInfoSSJS.Count() < 1)
            {
                // On an empty result only the message is shown. The view, the counters and the
                // queue keep their previous state, but listProductInfoSSJS is already the new
                // empty list.
                var msgbox = MessageBox.Show("물품이 없습니다.", "수시조사");
            }
            else
            {
                // Every loaded row starts Red (unread), and CheckReadTags later turns rows Black.
                foreach (var getitem in listProductInfoSSJS)
                {
                    getitem.foregroundColor = "Red";
                }

                listExcelSave.Clear();
                listTagIDReading.Clear();

                // ItemsSource is set to null before the list is assigned, so the view rebinds even
                // when it receives a list object it already showed.
                lstProductSSJS.ItemsSource = null;
                lstProductSSJS.ItemsSource = listProductInfoSSJS;

                txtProductCount.Text = listProductInfoSSJS.Count().ToString();
                // The read count starts again from zero for the new list.
                productCount = 0;
            }
        }

        /// <summary>
        /// Any tap on the page hides a visible tooltip.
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
        /// 툴팁 보여주기 (펜 화살표 버튼 holding시 나타나게)
        /// </summary>
        private void Button_Holding(object sender, HoldingRoutedEventArgs e)
        {
            //--------------------- 버튼 툴팁 ---------------------
            if (sender.GetType() == typeof(Button))
            {
                // The tooltip text is chosen by the button's Content text. GetType is compared
                // exactly, so a subclass of Button would not match. A button whose text is not
                // listed still shows the tooltip, but with whatever text it held before.
                isView_Tooltip = true;
                grdTooltip.Visibility = Visibility.Visible;//툴팁 보이게 

                //읽기, 중지 버튼 클릭시 나트는 툴팁
                if ((sender as Button).Content.ToString() == "읽기")
                {
                    txbTitle_Tooltip.Text = "읽기";
                    txbContent_Tooltip.Text = "물품의 태그를 읽어옵니다.";
                }
                //물품조회 버튼 클릭시 나타나는 툴팁
                else if ((sender as Button).Content.ToString() == "물품조회")
                {
                    txbTitle_Tooltip.Text = "물품조회";
                    txbContent_Tooltip.Text = "수시조사할 물품의 목록을 출력합니다.";
                }
                //옵션 버튼 클릭시 나타나는 툴팁
                else if ((sender as Button).Content.ToString() == "옵션")
                {
                    txbTitle_Tooltip.Text = "옵션";
                    txbContent_Tooltip.Text = "출력되는 항목을 변경하는 옵션 페이지 입니다.";
                }
                //닫기 버튼 클릭시 나타나는 툴팁
                else if ((sender as Button).Content.ToString() == "닫기")
                {
                    txbTitle_Tooltip.Text = "닫기";
                    txbContent_Tooltip.Text = "이전 화면으로 돌아갑니다.";
                }
                //부서선택 버튼 클릭시 나타나는 툴팁
                else if ((sender as Button).Content.ToString() == "부서선택")
                {
                    txbTitle_Tooltip.Text = "부서선택";
                    txbContent_Tooltip.Text = "부서선택 창으로 들어갑니다.";
                }
                //엑셀출력 버튼 클릭시 나타나는 툴팁
                else if ((sender as Button).Content.ToString() == "엑셀출력")
                {
                    txbTitle_Tooltip.Text = "엑셀출력";
                    txbContent_Tooltip.Text = "작업한 내용을 엑셀파일에 저장합니다.";
                }
            }

            //--------------------- 텍스트박스 툴팁 ---------------------
            else if (sender.GetType() == typeof(TextBox))
            {
                // TextBoxes and TextBlocks are told apart by their XAML Name, not by their
                // content.
                isView_Tooltip = true;
                grdTooltip.Visibility = Visibility.Visible;//툴팁 보이게 

                //물품검색 텍스트박스 클릭시 나타나는 툴팁
                if ((sender as TextBox).Name == "txbItem")
                {
                    txbTitle_Tooltip.Text = "물품검색";
                    txbContent_Tooltip.Text = "검색할 물품을 입력하세요.";
                }
                //소분류 텍스트박스 클릭시 나타나는 툴팁
                else if ((sender as TextBox).Name == "txbItemSpec")
                {
                    txbTitle_Tooltip.Text = "소분류";
                    txbContent_Tooltip.Text = "태그 분류번호의 뒤에 8자리 숫자를 입력하는 곳입니다.";
                }

            }

            //--------------------- 텍스트블럭 툴팁 ---------------------
            else if (sender.GetType() == typeof(TextBlock))
            {
                isView_Tooltip = true;
                grdTooltip.Visibility = Visibility.Visible;//툴팁 보이게 

                //미검수수량 텍스트 밑에 텍스트 클릭시 나트는 툴팁
                if ((sender as TextBlock).Name == "txtUncheck")
                {
                    txbTitle_Tooltip.Text = "미검수물품";
                    txbContent_Tooltip.Text = "확인되지 않은 물품과 수량을 보여줍니다. 한번더 클릭시 원래대로 돌아갑니다.";
                }

            }
        }


        private void BrdSelectAll_Tapped(object sender, TappedRoutedEventArgs e)
        {

        }

        /// <summary>
        /// 미/검수물품  클릭
        /// </summary>
        private void BrdProductCheckAndUncheck_Tapped(object sender, TappedRoutedEventArgs e)
        {
            // Switches between the full list and a view of only the unread (Red) rows. It is
            // blocked while reading.
            if (isCheckTrigger)
                return;

            if (!isCheckDept)
            {
                //부서 선택시
                var msgbox = MessageBox.Show("부서를 선택해 주세요.", "수시조사");
            }
            else if (lstProductSSJS.ItemsSource == null)
            {
                //리스트에 데이터가 없을 시
                var msgbox = MessageBox.Show("물품조사를 클릭해 주세요.", "수시조사");
            }
            else
            {
                // Catches a bound view whose list was emptied by a reload with no results.
                if (listProductInfoSSJS == null || listProductInfoSSJS.Count == 0)
                {
                    return;
                }

                // 미검수 물품 리스트를 보고싶을 때
                if (!isProductCheckAndUncheck)
                {
                    if (listProductInfoSSJS.Count > 0)
                    {
                        // The unread subset goes into ListFindItem, so header sorting then orders
                        // only these rows.
                        ListFindItem =
                        (from w in listProductInfoSSJS
                         where w.foregroundColor == "Red"
                         select w).ToList();

                        //--------- 미/검수 버튼 텍스트 변경 ---------//
                        txtUncheck.Text = "돌아가기";


                        //--------- 검색창 초기화 ---------//
                        txbItem.Text = "";

                        //--------- 미검수/검수 수량 텍스트 변경 및 리스트 생성 ---------//
                        txtProductUncheckName.Text = "미검수 수량";
                        // In this view the count label shows how many rows are still unread,
                        // instead of productCount.
                        txtCheckCount.Text = ListFindItem.Count.ToString();

                        lstProductSSJS.ItemsSource = null;
                        lstProductSSJS.ItemsSource = ListFindItem;

                        isProductCheckAndUncheck = true;
                    }
                }
                else
                {
                    if (listProductInfoSSJS.Count > 0)
                    {
                        //--------- 미/검수 버튼 텍스트 변경 ---------//
                        txtUncheck.Text = "미검수물품";
                        // Clearing the filter makes header sorting fall back to the full list.
                        ListFindItem.Clear();

                        //--------- 검색창 초기화 ---------//
                        txbItem.Text = "";


                        lstProductSSJS.ItemsSource = null;
                        lstProductSSJS.ItemsSource = listProductInfoSSJS;

                        txtProductUncheckName.Text = "검수 수량";
                        // Back in the full view, the label again shows the number of read rows.
                        txtCheckCount.Text = productCount.ToString();

                        isProductCheckAndUncheck = false;
                    }
                }
            }
        }

        /// <summary>
        /// ListView Column Header Tapped (마지막 Item이 아래에 표시됨)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GrdHeaderItemSort_Tapped(object sender, TappedRoutedEventArgs e)
        {
            // Sorts by the tapped header's text. A new header, or the same header after an
            // ascending sort, sorts descending. The same header right after a descending sort
            // sorts ascending. For example, three taps on 물품명 give descending, ascending, then
            // descending.
            if (isCheckTrigger)
                return;

            Windows.UI.Xaml.Controls.GridViewHeaderItem item = sender as Windows.UI.Xaml.Controls.GridViewHeaderItem;

            // There is nothing to sort before items are loaded.
            if (lstProductSSJS.ItemsSource == null)
                return;

            if (item != null)
            {
                bool direction; //내림차순, 오름차순
                if (item == _lastHeaderClicked && _lastDirection == true) //이전에 선택한 컬럼 다시 클릭 시
                {
                    direction = false; //오름차순
                }
                else
                    direction = true; //내림차순


                // Each case sorts ListFindItem when it has rows and otherwise the full list. The
                // result is a new list, so the source lists keep their order. Header text maps to
                // a field as coded here, for example 물품명 to ATCL_SIZ_NM and 규격명 to ATCL_CAT_NM.
                switch (item.Content.ToString())
                {
                    case "물품명":
                        if (direction == true)
                        {
                            lstProductSSJS.ItemsSource = null; //ListView ItemSource Clear 
                            if (ListFindItem.Count() > 0) //물품 검색 후
                            {
                                lstProductSSJS.ItemsSource =
                                    ListFindItem
                                    .OrderByDescending(x => x.ATCL_SIZ_NM)
                                    .ToList();
                            }

                            else //검색 전
                            {
                                lstProductSSJS.ItemsSource =
                                    listProductInfoSSJS
                                    .OrderByDescending(x => x.ATCL_SIZ_NM)
                                    .ToList();
                            }
                        }
                        else
                        {
                            lstProductSSJS.ItemsSource = null; //ListView ItemSource Clear 
                            if (ListFindItem.Count() > 0) //물품 검색 후
                            {
                                lstProductSSJS.ItemsSource =
                                    ListFindItem
                                    .OrderBy(x => x.ATCL_SIZ_NM)
                                    .ToList();
                            }
                            else //검색 전
                            {
                                lstProductSSJS.ItemsSource =
                                    listProductInfoSSJS
                                    .OrderBy(x => x.ATCL_SIZ_NM)
                                    .ToList();
                            }
                        }
                        break;

                    case "규격명":
                        if (direction == true)
                        {
                            lstProductSSJS.ItemsSource = null; //ListView ItemSource Clear 
                            if (ListFindItem.Count() > 0) //물품 검색 후
                            {
                                lstProductSSJS.ItemsSource =
                                    ListFindItem
                                    .OrderByDescending(x => x.ATCL_CAT_NM)
                                    .ToList();
                            }

                            else //검색 전
                            {
                                lstProductSSJS.ItemsSource =
                                    listProductInfoSSJS
                                    .OrderByDescending(x => x.ATCL_CAT_NM)
                                    .ToList();
                            }
                        }
                        else
                        {
                            lstProductSSJS.ItemsSource = null; //ListView ItemSource Clear 
                            if (ListFindItem.Count() > 0) //물품 검색 후
                            {
                                lstProductSSJS.ItemsSource =
                                    ListFindItem
                                    .OrderBy(x => x.ATCL_CAT_NM)
                                    .ToList();
                            }
                            else //검색 전
                            {
                                lstProductSSJS.ItemsSource =
                                    listProductInfoSSJS
                                    .OrderBy(x => x.ATCL_CAT_NM)
                                    .ToList();
                            }
                        }
                        break;

                    case "구입일련번호":
                        if (direction == true)
                        {
                            lstProductSSJS.ItemsSource = null; //ListView ItemSource Clear 
                            if (ListFindItem.Count() > 0) //물품 검색 후
                            {
                                lstProductSSJS.ItemsSource =
                                    ListFindItem
                                    .OrderByDescending(x => x.PURC_SNO)
                                    .ToList();
                            }

                            else //검색 전
                            {
                                lstProductSSJS.ItemsSource =
                                    listProductInfoSSJS
                                    .OrderByDescending(x => x.PURC_SNO)
                                    .ToList();
                            }
                        }
                        else
                        {
                            lstProductSSJS.ItemsSource = null; //ListView ItemSource Clear 
                            if (ListFindItem.Count() > 0) //물품 검색 후
                            {
                                lstProductSSJS.ItemsSource =
                                    ListFindItem
                                    .OrderBy(x => x.PURC_SNO)
                                    .ToList();
                            }
                            else //검색 전
                            {
                                lstProductSSJS.ItemsSource =
                                    listProductInfoSSJS
                                    .OrderBy(x => x.PURC_SNO)
                                    .ToList();
                            }
                        }
                        break;

                    case "구입일자":
                        if (direction == true)
                        {
                            lstProductSSJS.ItemsSource = null; //ListView ItemSource Clear 
                            if (ListFindItem.Count() > 0) //물품 검색 후
                            {
                                lstProductSSJS.ItemsSource =
                                    ListFindItem
                                    .OrderByDescending(x => x.PURC_YMD)
                                    .ToList();
                            }

                            else //검색 전
                            {
                                lstProductSSJS.ItemsSource =
                                    listProductInfoSSJS
                                    .OrderByDescending(x => x.PURC_YMD)
                                    .ToList();
                            }
                        }
                        else
                        {
                            lstProductSSJS.ItemsSource = null; //ListView ItemSource Clear 
                            if (ListFindItem.Count() > 0) //물품 검색 후
                            {
                                lstProductSSJS.ItemsSource =
                                    ListFindItem
                                    .OrderBy(x => x.PURC_YMD)
                                    .ToList();
                            }
                            else //검색 전
                            {
                                lstProductSSJS.ItemsSource =
                                    listProductInfoSSJS
                                    .OrderBy(x => x.PURC_YMD)
                                    .ToList();
                            }
                        }
                        break;

                    case "취득구분":
                        if (direction == true)
                        {
                            lstProductSSJS.ItemsSource = null; //ListView ItemSource Clear 
                            if (ListFindItem.Count() > 0) //물품 검색 후
                            {
                                lstProductSSJS.ItemsSource =
                                    ListFindItem
                                    .OrderByDescending(x => x.CODE_CTN)
                                    .ToList();
                            }

                            else //검색 전
                            {
                                lstProductSSJS.ItemsSource =
                                    listProductInfoSSJS
                                    .OrderByDescending(x => x.CODE_CTN)
                                    .ToList();
                            }
                        }
                        else
                        {
                            lstProductSSJS.ItemsSource = null; //ListView ItemSource Clear 
                            if (ListFindItem.Count() > 0) //물품 검색 후
                            {
                                lstProductSSJS.ItemsSource =
                                    ListFindItem
                                    .OrderBy(x => x.CODE_CTN)
                                    .ToList();
                            }
                            else //검색 전
                            {
                                lstProductSSJS.ItemsSource =
                                    listProductInfoSSJS
                                    .OrderBy(x => x.CODE_CTN)
                                    .ToList();
                            }
                        }
                        break;

                    case "상태코드":
                        if (direction == true)
                        {
                            lstProductSSJS.ItemsSource = null; //ListView ItemSource Clear 
                            if (ListFindItem.Count() > 0) //물품 검색 후
                            {
                                lstProductSSJS.ItemsSource =
                                    ListFindItem
                                    .OrderByDescending(x => x.TAG_PROC)
                                    .ToList();
                            }

                            else //검색 전
                            {
                                lstProductSSJS.ItemsSource =
                                    listProductInfoSSJS
                                    .OrderByDescending(x => x.TAG_PROC)
                                    .ToList();
                            }
                        }
                        else
                        {
                            lstProductSSJS.ItemsSource = null; //ListView ItemSource Clear 
                            if (ListFindItem.Count() > 0) //물품 검색 후
                            {
                                lstProductSSJS.ItemsSource =
                                    ListFindItem
                                    .OrderBy(x => x.TAG_PROC)
                                    .ToList();
                            }
                            else //검색 전
                            {
                                lstProductSSJS.ItemsSource =
                                    listProductInfoSSJS
                                    .OrderBy(x => x.TAG_PROC)
                                    .ToList();
                            }
                        }
                        break;

                    case "태그번호":
                        if (direction == true)
                        {
                            lstProductSSJS.ItemsSource = null; //ListView ItemSource Clear 
                            if (ListFindItem.Count() > 0) //물품 검색 후
                            {
                                lstProductSSJS.ItemsSource =
                                    ListFindItem
                                    .OrderByDescending(x => x.TAG_ID)
                                    .ToList();
                            }

                            else //검색 전
                            {
                                lstProductSSJS.ItemsSource =
                                    listProductInfoSSJS
                                    .OrderByDescending(x => x.TAG_ID)
                                    .ToList();
                            }
                        }
                        else
                        {
                            lstProductSSJS.ItemsSource = null; //ListView ItemSource Clear 
                            if (ListFindItem.Count() > 0) //물품 검색 후
                            {
                                lstProductSSJS.ItemsSource =
                                    ListFindItem
                                    .OrderBy(x => x.TAG_ID)
                                    .ToList();
                            }
                            else //검색 전
                            {
                                lstProductSSJS.ItemsSource =
                                    listProductInfoSSJS
                                    .OrderBy(x => x.TAG_ID)
                                    .ToList();
                            }
                        }
                        break;

                    case "부서":
                        if (direction == true)
                        {
                            lstProductSSJS.ItemsSource = null; //ListView ItemSource Clear 
                            if (ListFindItem.Count() > 0) //물품 검색 후
                            {
                                lstProductSSJS.ItemsSource =
                                    ListFindItem
                                    .OrderByDescending(x => x.DEPT_NM)
                                    .ToList();
                            }

                            else //검색 전
                            {
                                lstProductSSJS.ItemsSource =
                                    listProductInfoSSJS
                                    .OrderByDescending(x => x.DEPT_NM)
                                    .ToList();
                            }
                        }
                        else
                        {
                            lstProductSSJS.ItemsSource = null; //ListView ItemSource Clear 
                            if (ListFindItem.Count() > 0) //물품 검색 후
                            {
                                lstProductSSJS.ItemsSource =
                                    ListFindItem
                                    .OrderBy(x => x.DEPT_NM)
                                    .ToList();
                            }
                            else //검색 전
                            {
                                lstProductSSJS.ItemsSource =
                                    listProductInfoSSJS
                                    .OrderBy(x => x.DEPT_NM)
                                    .ToList();
                            }
                        }
                        break;

                    case "구입금액":
                        if (direction == true)
                        {
                            lstProductSSJS.ItemsSource = null; //ListView ItemSource Clear 
                            if (ListFindItem.Count() > 0) //물품 검색 후
                            {
                                lstProductSSJS.ItemsSource =
                                    ListFindItem
                                    .OrderByDescending(x => x.CHG_AMT)
                                    .ToList();
                            }

                            else //검색 전
                            {
                                lstProductSSJS.ItemsSource =
                                    listProductInfoSSJS
                                    .OrderByDescending(x => x.CHG_AMT)
                                    .ToList();
                            }
                        }
                        else
                        {
                            lstProductSSJS.ItemsSource = null; //ListView ItemSource Clear 
                            if (ListFindItem.Count() > 0) //물품 검색 후
                            {
                                lstProductSSJS.ItemsSource =
                                    ListFindItem
                                    .OrderBy(x => x.CHG_AMT)
                                    .ToList();
                            }
                            else //검색 전
                            {
                                lstProductSSJS.ItemsSource =
                                    listProductInfoSSJS
                                    .OrderBy(x => x.CHG_AMT)
                                    .ToList();
                            }
                        }
                        break;

                    case "대분류코드":
                        if (direction == true)
                        {
                            lstProductSSJS.ItemsSource = null; //ListView ItemSource Clear 
                            if (ListFindItem.Count() > 0) //물품 검색 후
                            {
                                lstProductSSJS.ItemsSource =
                                    ListFindItem
                                    .OrderByDescending(x => x.ATCL_CAT_NO)
                                    .ToList();
                            }

                            else //검색 전
                            {
                                lstProductSSJS.ItemsSource =
                                    listProductInfoSSJS
                                    .OrderByDescending(x => x.ATCL_CAT_NO)
                                    .ToList();
                            }
                        }
                        else
                        {
                            lstProductSSJS.ItemsSource = null; //ListView ItemSource Clear 
                            if (ListFindItem.Count() > 0) //물품 검색 후
                            {
                                lstProductSSJS.ItemsSource =
                                    ListFindItem
                                    .OrderBy(x => x.ATCL_CAT_NO)
                                    .ToList();
                            }
                            else //검색 전
                            {
                                lstProductSSJS.ItemsSource =
                                    listProductInfoSSJS
                                    .OrderBy(x => x.ATCL_CAT_NO)
                                    .ToList();
                            }
                        }
                        break;

                    case "소분류코드":
                        if (direction == true)
                        {
                            lstProductSSJS.ItemsSource = null; //ListView ItemSource Clear 
                            if (ListFindItem.Count() > 0) //물품 검색 후
                            {
                                lstProductSSJS.ItemsSource =
                                    ListFindItem
                                    .OrderByDescending(x => x.ATCL_SIZ_NO)
                                    .ToList();
                            }

                            else //검색 전
                            {
                                lstProductSSJS.ItemsSource =
                                    listProductInfoSSJS
                                    .OrderByDescending(x => x.ATCL_SIZ_NO)
                                    .ToList();
                            }
                        }
                        else
                        {
                            lstProductSSJS.ItemsSource = null; //ListView ItemSource Clear 
                            if (ListFindItem.Count() > 0) //물품 검색 후
                            {
                                lstProductSSJS.ItemsSource =
                                    ListFindItem
                                    .OrderBy(x => x.ATCL_SIZ_NO)
                                    .ToList();
                            }
                            else //검색 전
                            {
                                lstProductSSJS.ItemsSource =
                                    listProductInfoSSJS
                                    .OrderBy(x => x.ATCL_SIZ_NO)
                                    .ToList();
                            }
                        }
                        break;

                    case "부서코드":
                        if (direction == true)
                        {
                            lstProductSSJS.ItemsSource = null; //ListView ItemSource Clear 
                            if (ListFindItem.Count() > 0) //물품 검색 후
                            {
                                lstProductSSJS.ItemsSource =
                                    ListFindItem
                                    .OrderByDescending(x => x.DEPT_CODE)
                                    .ToList();
                            }

                            else //검색 전
                            {
                                lstProductSSJS.ItemsSource =
                                    listProductInfoSSJS
                                    .OrderByDescending(x => x.DEPT_CODE)
                                    .ToList();
                            }
                        }
                        else
                        {
                            lstProductSSJS.ItemsSource = null; //ListView ItemSource Clear 
                            if (ListFindItem.Count() > 0) //물품 검색 후
                            {
                                lstProductSSJS.ItemsSource =
                                    ListFindItem
                                    .OrderBy(x => x.DEPT_CODE)
                                    .ToList();
                            }
                            else //검색 전
                            {
                                lstProductSSJS.ItemsSource =
                                    listProductInfoSSJS
                                    .OrderBy(x => x.DEPT_CODE)
                                    .ToList();
                            }
                        }
                        break;
                    case "보관장소":
                        if (direction == true)
                        {
                            lstProductSSJS.ItemsSource = null; //ListView ItemSource Clear 
                            if (ListFindItem.Count() > 0) //물품 검색 후
                            {
                                lstProductSSJS.ItemsSource =
                                    ListFindItem
                                    .OrderByDescending(x => x.DEPO_PLC)
                                    .ToList();
                            }

                            else //검색 전
                            {
                                lstProductSSJS.ItemsSource =
                                    listProductInfoSSJS
                                    .OrderByDescending(x => x.DEPO_PLC)
                                    .ToList();
                            }
                        }
                        else
                        {
                            lstProductSSJS.ItemsSource = null; //ListView ItemSource Clear 
                            if (ListFindItem.Count() > 0) //물품 검색 후
                            {
                                lstProductSSJS.ItemsSource =
                                    ListFindItem
                                    .OrderBy(x => x.DEPO_PLC)
                                    .ToList();
                            }
                            else //검색 전
                            {
                                lstProductSSJS.ItemsSource =
                                    listProductInfoSSJS
                                    .OrderBy(x => x.DEPO_PLC)
                                    .ToList();
                            }
                        }
                        break;
                    // An unlisted header text changes no order, but it is still recorded below as
                    // the last header with the chosen direction.
                    default:
                        break;
                }
                // Stored after sorting so the next tap on this same header can flip the direction.
                _lastHeaderClicked = item;
                _lastDirection = direction;
            }
        }

        /// <summary>
        /// ListView 정렬
        /// </summary>
        private void Sort(string sortBy, bool direction)
        {

        }

        /// <summary>
        /// ListView Item 더블클릭
        /// </summary>
        private void Item_DoubleTapped(object sender, DoubleTappedRoutedEventArgs e)
        {
            // Opens the detail page for the selected row. A double tap with no selection does
            // nothing.
            ListView getItem = sender as ListView;
            OBVALIA_Login.TagReadInfo tagReadInfo = getItem.SelectedItem as OBVALIA_Login.TagReadInfo;

            if (tagReadInfo == null) return;

            // The detail page receives the same row object that is in the list, since TagReadInfo
            // is a reference type.
            obvalia_ItemDetail = new OBVALIA_ItemDetail(tagReadInfo, this);
            obvalia_Mobile_CEDlg.obvalia_Login.Content = null;
            obvalia_Mobile_CEDlg.obvalia_Login.Content = obvalia_ItemDetail;

        }

        /// <summary>
        /// 읽기 버튼
        /// </summary>
        private void BrdRead_Tapped(object sender, TappedRoutedEventArgs e)
        {
            // The read button starts or stops reading. It needs a chosen department and a bound
            // list, and a search with no hits leaves the list unbound.
            if (!isCheckDept)
            {
                //부서 선택시
                var msgbox = MessageBox.Show("부서를 선택해 주세요.", "수시조사");
            }
            else if (lstProductSSJS.ItemsSource == null)
            {
                //리스트에 데이터가 없을 시
                var msgbox = MessageBox.Show("물품조회를 클릭해 주세요.", "수시조사");
            }
            else
            {
                // The label inside the read button is looked up by name so Read_Tag and Stop_Tag
                // can switch its text.
                TextBlock getTextBlock = Define.FindChild<TextBlock>(btnRead, "txtRead");

                if (!isCheckTrigger)
                {
                    Read_Tag(getTextBlock);
                }
                else
                {
                    Stop_Tag(getTextBlock);
                }

            }
        }

        /// <summary>
        /// Clears isSound so the first matching tag plays the sound, and starts inventory before
        /// setting isCheckTrigger. On the UI thread it then relabels the button and hides the
        /// product-check, Excel, option and close buttons so they cannot be used during a read.
        /// </summary>
        private async void Read_Tag(TextBlock getTextBlock)
        {
            isSound = false;
            InventoryStart();
            isCheckTrigger = true;
            await Windows.ApplicationModel.Core.CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, delegate ()
            {
                getTextBlock.Text = "정지";

                //읽기 버튼 못누르도록 제어
                brdProductCheck.Visibility = Visibility.Collapsed;
                brdExcel.Visibility = Visibility.Collapsed;
                brdOption.Visibility = Visibility.Collapsed;
                brdClose.Visibility = Visibility.Collapsed;
            });
        }

        /// <summary>
        /// Stops the sound and the inventory, clears isCheckTrigger, then restores the label and
        /// the four hidden buttons. Queued tags stay in listTagIDReading, and the timer only
        /// matches them while isCheckTrigger is true, so any tags not yet matched wait for the next
        /// read.
        /// </summary>
        private async void Stop_Tag(TextBlock getTextBlock)
        {
            TagReadingSound.Stop();
            InventoryStop();

            isCheckTrigger = false;

            await Windows.ApplicationModel.Core.CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, delegate ()
            {
                getTextBlock.Text = "읽기";

                //읽기 버튼 누를 수 있게 제어
                brdProductCheck.Visibility = Visibility.Visible;
                brdExcel.Visibility = Visibility.Visible;
                brdOption.Visibility = Visibility.Visible;
                brdClose.Visibility = Visibility.Visible;
            });
        }

        //태그 인식 판독 이벤트
        private async void readercs_TagReported(object sender, string e)
        {
            // Runs on the reader's side and ignores empty reports. The rest is marshalled to the
            // UI thread, where the sound and listTagIDReading are touched.
            if (e != "")
            {
                await Windows.ApplicationModel.Core.CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, async delegate ()
                {
                    //태그 길이가 36이상이고 "05410D"를 포함하면
                    if (e.Length >= 36 && e.Contains("05410D"))
                    {
                        await Windows.ApplicationModel.Core.CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, delegate ()
                        {
                            // The sound starts only when it is not already playing;
                            // TagReadingSound_MediaEnded clears isSound again.
                            if (!isSound)
                            {
                                isSound = true;
                                TagReadingSound.Play();
                            }
                        });

                        await Windows.ApplicationModel.Core.CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, delegate ()
                        {
                            if (!isSaveTagItem)
                            {
                                // Characters 10 to 21 (12 hex digits) are decoded into an
                                // 8-character code, and characters 22 to 35 are kept as written.
                                // Since 22 + 14 = 36, the length check above guarantees both
                                // substrings exist.
                                string getFirstTag = e.Substring(10, 12);
                                string getSecondTag = e.Substring(22, 14);

                                string getBinary = BinaryTag(getFirstTag);
                                string getIncoding = IncodingTag(getBinary);

                                // Worked size: 12 hex digits give 48 bits, 48 / 6 = 8 characters,
                                // and 8 plus the 14 kept characters makes 22, the length the check
                                // below requires.
                                string ProductTagID = getIncoding + getSecondTag;       //분류번호+관리번호 (리스트 비교시 사용)

                                //TagReadingInfo에 리스트가 있는지 검색
                                var listFind =
                                       (from w in listTagIDReading
                                        where w.tagID == ProductTagID
                                        select w).ToList();

                                //tagReadingInfo 에 업는 태그가 찍힌다면
                                if (listFind.Count() == 0 && ProductTagID.Length == 22)
                                {
                                    // A new ID is queued once, with isCheckTag false so the timer
                                    // will match it. An ID shorter than 22, produced when a 6-bit
                                    // group has no mapping, is dropped.
                                    OBVALIA_Mobile_CEDlg.TagReadingInfo findItemTemp = new OBVALIA_Mobile_CEDlg.TagReadingInfo();

                                    findItemTemp.tagID = ProductTagID;
                                    findItemTemp.isCheckTag = false;

                                    //리스트 add
                                    listTagIDReading.Add(findItemTemp);
                                }
                            }
                        });
                    }
                });
            }
        }

        /// <summary>
        /// 223484010801180021 2005
        /// 134144050801016021 2005
        /// E201 6101 0780 3410 8589 4006 0019
        /// 태그의 16진수 문자열을 2진수 문자열로 변환
        /// </summary>
        /// <param name="getFirstTag"></param>
        private string BinaryTag(string getFirstTag)//2진수 코드 생성
        {
            // Expands each of the first 12 characters into its 4-bit binary text, so valid input
            // yields 48 characters. For example, "A3" gives "10100011". Characters outside 0 to 9
            // and upper-case A to F add nothing, making the result shorter, and if none match the
            // result is null.
            string tagID2 = null;
            for (int j = 0; j < 12; j++)
            {
                switch (getFirstTag.Substring(j, 1))
                {
                    case "0":
                        tagID2 += "0000";
                        break;
                    case "1":
                        tagID2 += "0001";
                        break;
                    case "2":
                        tagID2 += "0010";
                        break;
                    case "3":
                        tagID2 += "0011";
                        break;
                    case "4":
                        tagID2 += "0100";
                        break;
                    case "5":
                        tagID2 += "0101";
                        break;
                    case "6":
                        tagID2 += "0110";
                        break;
                    case "7":
                        tagID2 += "0111";
                        break;
                    case "8":
                        tagID2 += "1000";
                        break;
                    case "9":
                        tagID2 += "1001";
                        break;
                    case "A":
                        tagID2 += "1010";
                        break;
                    case "B":
                        tagID2 += "1011";
                        break;
                    case "C":
                        tagID2 += "1100";
                        break;
                    case "D":
                        tagID2 += "1101";
                        break;
                    case "E":
                        tagID2 += "1110";
                        break;
                    case "F":
                        tagID2 += "1111";
                        break;
                }
            }
            return tagID2;
        }

        /// <summary>
        /// 이진코딩 복원하기
        /// </summary>
        /// <param name="getBinaryTag"></param>
        /// <returns></returns>
        private string IncodingTag(string getBinaryTag)
        {
            // Reads the binary text as eight 6-bit groups from the left and appends one character
            // per group. Values 000001 to 011010 give A to Z, and 110000 to 111001 give 0 to 9;
            // for example, 000001 gives "A" and 110101 gives "5". Groups with no mapping, such as
            // 000000, add nothing, so the result can be shorter than 8 characters or null.
            string getIncodingTag = null;

            int getStartCount = 0;

            // Requires at least 48 characters of input. getStartCount moves by 6 on each pass,
            // taking the values 0, 6, …, 42.
            for (int j = 0; j < 8; j++)
            {
                switch (getBinaryTag.Substring(getStartCount, 6))
                {
                    case "000001":
                        getIncodingTag += "A";
                        break;
                    case "000010":
                        getIncodingTag += "B";
                        break;
                    case "000011":
                        getIncodingTag += "C";
                        break;
                    case "000100":
                        getIncodingTag += "D";
                        break;
                    case "000101":
                        getIncodingTag += "E";
                        break;
                    case "000110":
                        getIncodingTag += "F";
                        break;
                    //----
                    case "000111":
                        getIncodingTag += "G";
                        break;
                    case "001000":
                        getIncodingTag += "H";
                        break;
                    case "001001":
                        getIncodingTag += "I";
                        break;
                    case "001010":
                        getIncodingTag += "J";
                        break;
                    case "001011":
                        getIncodingTag += "K";
                        break;
                    case "001100":
                        getIncodingTag += "L";
                        break;
                    //----
                    case "001101":
                        getIncodingTag += "M";
                        break;
                    case "001110":
                        getIncodingTag += "N";
                        break;
                    case "001111":
                        getIncodingTag += "O";
                        break;
                    case "010000":
                        getIncodingTag += "P";
                        break;
                    case "010001":
                        getIncodingTag += "Q";
                        break;
                    case "010010":
                        getIncodingTag += "R";
                        break;
                    //----
                    case "010011":
                        getIncodingTag += "S";
                        break;
                    case "010100":
                        getIncodingTag += "T";
                        break;
                    case "010101":
                        getIncodingTag += "U";
                        break;
                    case "010110":
                        getIncodingTag += "V";
                        break;
                    case "010111":
                        getIncodingTag += "W";
                        break;
                    case "011000":
                        getIncodingTag += "X";
                        break;
                    case "011001":
                        getIncodingTag += "Y";
                        break;
                    case "011010":
                        getIncodingTag += "Z";
                        break;

                    //---숫자
                    case "110000":
                        getIncodingTag += "0";
                        break;
                    case "110001":
                        getIncodingTag += "1";
                        break;
                    case "110010":
                        getIncodingTag += "2";
                        break;
                    case "110011":
                        getIncodingTag += "3";
                        break;
                    case "110100":
                        getIncodingTag += "4";
                        break;
                    //----
                    case "110101":
                        getIncodingTag += "5";
                        break;
                    case "110110":
                        getIncodingTag += "6";
                        break;
                    case "110111":
                        getIncodingTag += "7";
                        break;
                    case "111000":
                        getIncodingTag += "8";
                        break;
                    case "111001":
                        getIncodingTag += "9";
                        break;
                    default:
                        break;
                }

                getStartCount += 6;
            }
            return getIncodingTag;
        }

        /// <summary>
        /// SED Trigger Status 이벤트
        /// </summary>
        private void readercs_TriggerStatusChanged(object sender, Bluebird.Rfid.WinRTCom.CS.Event.SledTriggerStatusChangedArgs e)
        {
            // The hardware trigger toggles reading the same way the read button does. It only acts
            // in APIControlMode, only on Pressed, and only once a department is chosen and items
            // are loaded. Releases are ignored.
            if (!isCheckDept)
                return;

            if (listProductInfoSSJS.Count() == 0)
                return;

            if (e.mode == TriggerMode.APIControlMode)
            {
                if (!isCheckTrigger)
                {
                    if (e.status == TriggerStatus.Pressed)
                    {
                        // Read_Tag is dispatched to the UI thread, and this handler returns
                        // without waiting for it.
                        Windows.ApplicationModel.Core.CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, delegate ()
                        {
                            TextBlock getTextBlock = Define.FindChild<TextBlock>(btnRead, "txtRead");
                            Read_Tag(getTextBlock);
                        });
                    }
                }
                else
                {
                    if (e.status == TriggerStatus.Pressed)
                    {
                        Windows.ApplicationModel.Core.CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, delegate ()
                        {
                            TextBlock getTextBlock = Define.FindChild<TextBlock>(btnRead, "txtRead");
                            Stop_Tag(getTextBlock);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// RF Open
        /// </summary>
        public void RFOpen()
        {
            try
            {
                // A failure shows a message instead of propagating, so the constructor still goes
                // on to SD_Connect.
                readercs.RF_Open();
            }
            catch (Exception)
            {
                MessageBox.Show("RFOpen 오류", "RFOpen");
            }
        }

        /// <summary>
        /// RF Close
        /// </summary>
        public void RFClose()
        {
            // Unlike RFOpen, any exception here reaches the caller.
            readercs.RF_Close();
        }

        /// <summary>
        /// RF 연결 상태 변경 이벤트
        /// </summary>
        private async void readercs_ConnectionStatusChanged(object sender, Bluebird.Rfid.WinRTCom.CS.Event.SledConnectionStatusArgs e)
        {
            try
            {
                // Reports carrying the message "DisconnectedSocket" are ignored entirely.
                if (e.message == "DisconnectedSocket")
                {
                    return;
                }


                await Windows.ApplicationModel.Core.CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, delegate ()
                {
                    // On other disconnects the sled is woken, and the barcode connection is made
                    // only if the wake call returns ERROR_SUCCESS.
                    if (e.status == ConnectionStatus.Disconnected)
                    {
                        int connectSD = readercs.SD_SetSledWakeUp();
                        if (connectSD == (int)ExceptionType.ERROR_SUCCESS)
                        {
                            readercs.SD_ConnectBarcode();
                        }
                    }
                });
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// SD 연결 상태 변경 이벤트
        /// </summary>
        private async void readercs_SledConnectionStatusChanged(object sender, Bluebird.Rfid.WinRTCom.CS.Event.SledConnectionStatusArgs e)
        {
            try
            {
                await Windows.ApplicationModel.Core.CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, delegate ()
                {
                    // A Connected report (unless it carries the "Disconnected Success" message)
                    // wakes the sled and connects the barcode. A Disconnected report with that
                    // message deinitialises the RFID service. Other combinations do nothing, and
                    // exceptions are swallowed.
                    if (e.status == ConnectionStatus.Connected && e.message != "Disconnected Success")
                    {
                        int connectSD = readercs.SD_SetSledWakeUp();
                        if (connectSD == (int)ExceptionType.ERROR_SUCCESS)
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
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// SD Disconnect
        /// </summary>
        public void SDDisconnect()
        {
            // Called from ProgramClose after any running inventory is stopped and before RFClose.
            readercs.SD_Disconnect();
        }

        /// <summary>
        /// 태그 인식 시작
        /// </summary>
        public void InventoryStart()
        {
            // Runs with TurboMode.On and Selection.All, and reported tags arrive through
            // readercs_TagReported.
            readercs.RF_PerformInventory(TurboMode.On, Selection.All);
        }

        /// <summary>
        /// 태그 인식 정지
        /// </summary>
        public void InventoryStop()
        {
            // Exceptions from stopping are swallowed so ProgramClose and Stop_Tag carry on with
            // their remaining steps.
            try
            {
                readercs.RF_StopInventory();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 메시지 Popup (라벨 2개, 명령(ok, cancel))
        /// </summary>
        /// <param name="content"></param>
        /// <param name="title"></param>
        /// <param name="command01"></param>
        /// <param name="command02"></param>
        public void ShowMessageBox(string content, string title, string command01, string command02)
        {

            // A command is added only for each non-empty label. OkBtnClick and CancelBtnClick do
            // nothing, and ShowAsync is not awaited, so the method returns before the user
            // answers.
            MessageDialog getContent = new MessageDialog(content, title);

            if (!string.IsNullOrEmpty(command01))
            {
                var Command01 = new UICommand(command01);
                Command01.Invoked = OkBtnClick;
                getContent.Commands.Add(Command01);

            }
            if (!string.IsNullOrEmpty(command02))
            {
                var Command02 = new UICommand(command02);
                Command02.Invoked = CancelBtnClick;
                getContent.Commands.Add(Command02);
            }
            getContent.ShowAsync();
        }

        public void CancelBtnClick(IUICommand command)
        {
        }

        public void OkBtnClick(IUICommand command)
        {
        }

        private void TagReadingSound_MediaEnded(object sender, RoutedEventArgs e)
        {
            //소리 중복재생 방지
            isSound = false;
        }

        //-------------- 검색 

        /// <summary>
        /// 인식된 태그 목록을 UI Thread에서 물품 리스트에 반영
        /// </summary>

        private async void ItemsSourceSettingAsync(object sender)
        {
            // The timer callback runs on a thread-pool thread every 500 ms. It only does work
            // while a read is running and the queue has entries, and it hands CheckReadTags to the
            // UI thread. The timer does not wait for that work before the next tick.
            if (listTagIDReading.Count != 0)
            {
                if (isCheckTrigger)
                {
                    await Windows.ApplicationModel.Core.CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, delegate ()
                    {
                        CheckReadTags();

                    }); //end CoreApplication
                } //end if
            } //end if
        } //end ItemsSourceSettingAsync

        void CheckReadTags()
        {
            // Matches each not-yet-checked tag ID against the item list once. Rows whose TAG_ID
            // contains the ID are looked up first, and then every row whose TAG_ID equals it turns
            // Black and adds to productCount. For example, with ID "X" and rows "X" and "AX", both
            // pass the contains test but only the row equal to "X" is marked.
            foreach (var gettagItem in listTagIDReading)
            {
                if (!gettagItem.isCheckTag)//태그를 체크 하지 않았다면
                {
                    // The ID is marked before matching, so one with no matching row is never
                    // retried until a reload clears the queue.
                    gettagItem.isCheckTag = true;//태그 체크 ture;

                    var listFind =
                        (from w in listProductInfoSSJS
                         where w.TAG_ID.Contains(gettagItem.tagID)
                         select w).ToList();

                    if (listFind.Count != 0)
                    {
                        for (int i = 0; i < listProductInfoSSJS.Count(); i++)
                        {
                            var listFindArea = listProductInfoSSJS[i];

                            //리스트에서 TagReadInfo 에 있는 정보랑 현재 저장된 정보를 비교해서 같은 게 있으면
                            if (listFindArea.TAG_ID == gettagItem.tagID)
                            {
                                listFindArea.foregroundColor = "Black";
                                //태그 개수 확인
                                txtCheckCount.Text = (++productCount).ToString();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 검색어 변경 시
        /// 검색함수
        /// </summary>
        private void TxbSearchItemSSJS_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Filters by the search text: first by ATCL_CAT_NM, then only if that finds nothing by
            // DEPT_NM, then by PURC_SNO. The first field with any hit decides the result. For
            // example, text matching one item name and three departments shows just that one item.
            // Changes are ignored while reading.
            if (isCheckTrigger)
                return;

            //Check 리스트에 데이터가 없을 시
            if (listProductInfoSSJS.Count() < 1)
                return;

            //C#ListView 검색 LINQ WHERE절에 람다식을 이용해 리스트 검색

            //----------물품(분류)명
            ListFindItem =
                (from w in listProductInfoSSJS
                 where w.ATCL_CAT_NM.Contains(txbItem.Text)
                 select w).ToList();

            //----------부서
            if (ListFindItem.Count() == 0)
                ListFindItem =
                    (from w in listProductInfoSSJS
                     where w.DEPT_NM.Contains(txbItem.Text)
                     select w).ToList();

            //----------구입일련번호
            if (ListFindItem.Count() == 0)
                ListFindItem =
                    (from w in listProductInfoSSJS
                     where w.PURC_SNO.Contains(txbItem.Text)
                     select w).ToList();

            //Check 검색부분 ListView에 검색을 한 글자라도 했을 시 실행
            if (ListFindItem.Count() > 0)
            {
                // While filtered, txtProductCount shows the number of hits, not the size of the
                // full list.
                lstProductSSJS.ItemsSource = null;
                lstProductSSJS.ItemsSource = ListFindItem;
                txtProductCount.Text = ListFindItem.Count().ToString();
            }
            else
            {
                // With no hits the view is left unbound, which also makes the read button and the
                // unread toggle ask for items to be loaded, and stops header sorting.
                lstProductSSJS.ItemsSource = null;
                txtProductCount.Text = ListFindItem.Count().ToString();
            }

            //Check 텍스트박스 내용 없을 때
            if (txbItem.Text == "")
            {
                // Empty text restores the full list. ListFindItem still holds every row at this
                // point, because every string contains the empty string.
                lstProductSSJS.ItemsSource = null;
                lstProductSSJS.ItemsSource = listProductInfoSSJS;
                txtProductCount.Text = listProductInfoSSJS.Count().ToString();
            }
        }

        private void TxbBattery_Tapped(object sender, TappedRoutedEventArgs e)
        {
            GetBattery();
        }

        void GetBattery()
        {
            // Battery queries are skipped while a read is running.
            if (isCheckTrigger)
                return;

            readercs.SD_GetBatteryStatus();
        }

        private async void readercs_BatteryStatusChecked(object sender, int level)
        {
            try
            {
                // Levels reported during a read are dropped.
                if (isCheckTrigger)
                    return;

                await Windows.ApplicationModel.Core.CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, delegate ()
                {
                    // This text is copied back to the main dialog when the page closes.
                    txbBattery.Text = "RFID 배터리 : " + level + "%";
                });
            }
            catch (Exception)
            {
            }
        }
    }//---------
}
