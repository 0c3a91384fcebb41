/*
 * Builds the main menu page of a handheld RFID asset app, which fills lookup lists from local
 * SQLite files and opens the RFID reader. The constructor loads five code/name lists from the
 * RFIDDB file, shows the user, device and sync details from PDADB, then subscribes to the reader
 * events and connects. Tapping a menu tile closes the reader and swaps obvalia_Login.Content for a
 * list page, or runs an in-place action that reopens the reader. Reader and battery events arrive
 * off the UI thread and are marshalled through the core dispatcher before they touch controls.
 * Closing the page waits on obvalia_Login.isComplateCopy before the application exits.
 */
using System;
using System.Collections.Generic;
using Windows.UI.Popups;
using System.IO;
using Bluebird.Rfid.WinRTCom.CS;
using SQLite;
using SQLitePCL;
using System.ComponentModel;
using Windows.UI.Core;
using System.Threading.Tasks;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Navigation;
using Bluebird.Rfid.WinRTCom.CS.Event;
using Windows.System;

using Windows.System.Profile;
using System.Linq;

// 사용자 정의 컨트롤에 대한 항목 템플릿은 https://go.microsoft.com/fwlink/?LinkId=234236에 문서화되어 있습니다.

namespace RFIDIM_Mobile
{
    public sealed partial class OBVALIA_Mobile_CEDlg : Page
    {

        /// <summary>
        /// Host object: navigation works by assigning a page to its Content, and its
        /// isComplateCopy, listPlan and DBFileCopy_ToPicture members are used here.
        /// </summary>
        public OBVALIA_Login obvalia_Login;
        /// <summary>
        /// Public aliases of the XAML battery and count text blocks, set in the constructor after
        /// InitializeComponent has created them.
        /// </summary>
        public TextBlock texbBattery;
        public TextBlock textCount;
        /// <summary>
        /// Hold the list page last opened from the menu; each tap builds a new instance and
        /// replaces the previous one.
        /// </summary>
        private OBVALIA_List_CE obvalia_List_CE = null;
        private OBVALIA_List_SSJS obvalia_List_SSJS = null;
        private OBVALIA_List_JUCS obvalia_List_JUCS = null;
        private OBVALIA_List_MPJSHH obvalia_List_MPJSHH = null;
        /// <summary>
        /// One bindable row type shared by three lookup lists; each loader fills only its own
        /// name/code pair (majordept/deptcode, move/movecode or state/statecode) and leaves the
        /// rest null.
        /// </summary>
        public class TakeOverDept : INotifyPropertyChanged
        {
            private string _majordept { get; set; }
            private string _deptcode { get; set; }
            private string _move { get; set; }
            private string _movecode { get; set; }
            private string _state { get; set; }
            private string _statecode { get; set; }
            public string state
            {
                get { return _state; }
                set
                {
                    _state = value;
                    FirePropertyChanged("state");
                }
            }
            public string statecode
            {
                get { return _statecode; }
                set
                {
                    _statecode = value;
                    FirePropertyChanged("statecode");
                }
            }
            public string move
            {
                get { return _move; }
                set
                {
                    _move = value;
                    FirePropertyChanged("move");
                }
            }
            public string movecode
            {
                get { return _movecode; }
                set
                {
                    _movecode = value;
                    FirePropertyChanged("movecode");
                }
            }
            public string majordept
            {
                get { return _majordept; }
                set
                {
                    _majordept = value;
                    FirePropertyChanged("majordept");
                }
            }
            public string deptcode
            {
                get { return _deptcode; }
                set
                {
                    _deptcode = value;
                    FirePropertyChanged("deptcode");
                }
            }

            // property changed event handling
            public event PropertyChangedEventHandler PropertyChanged;
            // help function
            protected void FirePropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Filled once in the constructor from RFIDDB; each entry pairs a display name (query
        /// column 0) with its code (column 1).
        /// </summary>
        public List<TakeOverDept> listTakeOverDept;
        public List<TakeOverDept> listMoveDivision;
        public List<TakeOverDept> listProductState;

        /// <summary>
        /// Bindable row for the sale-division and sale-area lookups, with the same name/code
        /// pairing as TakeOverDept.
        /// </summary>
        public class BYCBSubstanceInfo : INotifyPropertyChanged
        {
            private string _selldivision { get; set; }
            private string _selldivisioncode { get; set; }
            private string _sellarea { get; set; }
            private string _sellareacode { get; set; }
            public string selldivision
            {
                get { return _selldivision; }
                set
                {
                    _selldivision = value;
                    FirePropertyChanged("selldivision");
                }
            }
            public string selldivisioncode
            {
                get { return _selldivisioncode; }
                set
                {
                    _selldivisioncode = value;
                    FirePropertyChanged("selldivisioncode");
                }
            }
            public string sellarea
            {
                get { return _sellarea; }
                set
                {
                    _sellarea = value;
                    FirePropertyChanged("sellarea");
                }
            }
            public string sellareacode
            {
                get { return _sellareacode; }
                set
                {
                    _sellareacode = value;
                    FirePropertyChanged("sellareacode");
                }
            }

            // property changed event handling
            public event PropertyChangedEventHandler PropertyChanged;
            // help function
            protected void FirePropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public List<BYCBSubstanceInfo> listSellDivision;
        public List<BYCBSubstanceInfo> listSellArea;


        /// <summary>
        /// The public property names match the result columns of SQL_JUCS_LIST, because sqlite-net
        /// maps columns onto properties by name in SaveListWorkCancle; renaming a property stops
        /// that column from loading.
        /// </summary>
        public class WorkCancleInfo : INotifyPropertyChanged
        {
            private string _productname { get; set; }
            private string _serialnum { get; set; }
            private string _codestate { get; set; }
            private bool _ischecked { get; set; }
            public string ATCL_CAT_NM
            {
                get { return _productname; }
                set
                {
                    _productname = value;
                    FirePropertyChanged("ATCL_CAT_NM");
                }
            }
            public string PURC_SNO
            {
                get { return _serialnum; }
                set
                {
                    _serialnum = value;
                    FirePropertyChanged("PURC_SNO");
                }
            }
            public string CODE_CTN
            {
                get { return _codestate; }
                set
                {
                    _codestate = value;
                    FirePropertyChanged("CODE_CTN");
                }
            }
            public bool ischecked
            {
                get { return _ischecked; }
                set
                {
                    _ischecked = value;
                    FirePropertyChanged("ischecked");
                }
            }
            // property changed event handling
            public event PropertyChangedEventHandler PropertyChanged;
            // help function
            protected void FirePropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

        }
        public List<WorkCancleInfo> listWorkCancle;

        public class TagReadingInfo
        {
            public string tagID;
            public bool isCheckTag;
        }

        /// <summary>
        /// Reader wrapper whose connection and battery events drive the handlers at the end of this
        /// class.
        /// </summary>
        private RfidReaderCs readercs;
        /// <summary>
        /// True only while a tooltip opened by Button_Holding is showing, so that MainPage_Tapped
        /// knows to hide it.
        /// </summary>
        private bool isView_Tooltip = false;
        /// <summary>
        /// Set only as the last step of the constructor; ProgramClose and ExcelCancel refuse to act
        /// and ask the user to wait while it is false.
        /// </summary>
        public bool isendinit = false;

        public OBVALIA_Mobile_CEDlg(OBVALIA_Login inputLogin)
        {
            // This must run first, because txbBattery, txtCount and the other named controls are
            // null until the XAML is loaded.
            this.InitializeComponent();
            obvalia_Login = inputLogin;
            texbBattery = txbBattery;
            textCount = txtCount;

            // The lists must exist before the Save* loaders run, since those loaders only Add to
            // them and never create them.
            listTakeOverDept = new List<TakeOverDept>();
            listMoveDivision = new List<TakeOverDept>();
            listProductState = new List<TakeOverDept>();
            listSellDivision = new List<BYCBSubstanceInfo>();
            listSellArea = new List<BYCBSubstanceInfo>();
            listWorkCancle = new List<WorkCancleInfo>();
            SaveListTakeOverDept();
            SaveListMoveDivision();
            SaveListProductState();
            SaveListSellDivisioin();
            SaveListSellArea();
            // UserInfo needs the sync queries and controls ready; it reads PDADB, while the
            // loaders above read RFIDDB.
            UserInfo();

            readercs = new RfidReaderCs();
            // The handlers are attached before RFOpen and SD_Connect so that the first connection
            // and battery events are not missed.
            readercs.ConnectionStatusChanged += readercs_ConnectionStatusChanged;
            readercs.SledConnectionStatusChanged += readercs_SledConnectionStatusChanged;
            readercs.BatteryStatusChecked += readercs_BatteryStatusChecked;
            RFOpen();
            readercs.SD_Connect();

            // Initialization is complete, so close and excel-delete requests are now allowed.
            isendinit = true;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        //프로그램 종료
        private void ProgramEND_Tapped(object sender, TappedRoutedEventArgs e)
        {
            ProgramClose();
        }
        private async void ProgramClose()
        {
            // A close request during construction only shows a wait message and leaves the app
            // running.
            if (isendinit == false)
            {
                MessageDialog dialog1 = new MessageDialog("잠시 기다려 주십시요.");
                await dialog1.ShowAsync();
            }
            else
            {
                MessageDialog dialog1 = new MessageDialog("현재창을 종료합니다.");
                dialog1.Commands.Clear();
                dialog1.Commands.Add(new UICommand { Label = "확인", Id = 0 });
                dialog1.Commands.Add(new UICommand { Label = "취소", Id = 1 });

                // The dialog returns the UICommand that was chosen; Id 0 is the first (confirm)
                // button and Id 1 cancels, which does nothing.
                var res = await dialog1.ShowAsync();
                if ((int)res.Id == 0)
                {
                    bool flag_exitmsg = false;
                    // The sled is disconnected first, and after a 0.2 s pause the RF side is
                    // closed, the reverse of the order used in the constructor.
                    SDDisconnect();
                    await Task.Delay(TimeSpan.FromSeconds(0.2));
                    RFClose();
                    // The loop polls every 0.2 s until the host reports its copy is complete, and
                    // the UI thread stays responsive because each pass awaits.
                    while(obvalia_Login.isComplateCopy == false)
                    {
                        if(flag_exitmsg == false)
                        {
                            // flag_exitmsg shows the saving notice only once however many polls
                            // happen. isView_Tooltip is not set here, so a tap on the page will
                            // not hide this notice.
                            flag_exitmsg = true;
                            grdTooltip.Visibility = Visibility.Visible;
                            txbTitle_Tooltip.Text = "종료";
                            txbContent_Tooltip.Text = "데이터 저장중입니다. 잠시만 기다려주세요.";
                        }                       
                        await Task.Delay(TimeSpan.FromSeconds(0.2));
                    }
                    // Exit is reached only after isComplateCopy becomes true.
                    Application.Current.Exit();
                }
            }
        }

        private void UserInfo()
        {
            string id = OBVALIA_Login.userinfo.id;
            string dept = OBVALIA_Login.userinfo.dept;
            string hidden = "";
            string time = DateTime.Now.ToString("yyyy-MM-dd hh:mm");
            // Only the first six characters of the id are shown and the rest become asterisks. For
            // example, a 9-character id "ABCDEFGHI" gives "ABCDEF***", while an id of six
            // characters or fewer is shown unchanged.
            int len = id.Length;
            if (len > 6)
            {
                hidden = id.Substring(0, 6);
                for (int i = 0; i < len - 6; i++)
                {
                    hidden = hidden + "*";
                }
            }
            else
            {
                hidden = id;
            }
            this.dept.Text = dept;
            this.user.Text = "사용자 : [ " + hidden + " ]";
            this.mac.Text = "단말번호 : [ " + Define.MacAdress + " ]";
            // Both values come from PDADB; the count text is also exposed so that other pages can
            // refresh it through GetSyncCount.
            this.sync.Text = "최종 동기화 일시 : " + GetLastSync();
            this.txtCount.Text = GetSyncCount();
        }

        private string GetLastSync()
        {
            // Every row is read, but only the last row's first column is kept, and an empty result
            // gives "".
            string path = System.IO.Path.Combine(Define.startupPath_App, "PDADB");
            string lastSync = "";
            using (var sqlite = new SQLitePCL.SQLiteConnection(path))
            {
                string sql = Define.SQL_LASTSYNC;
                using (var stmt = sqlite.Prepare(sql))
                {
                    while (stmt.Step() == SQLitePCL.SQLiteResult.ROW)
                    {
                        lastSync = stmt[0].ToString();
                        // The five Inserts turn a compact timestamp into a readable one:
                        // "YYYYMMDDhhmmss" becomes "YYYY-MMDDhhmmss", then "YYYY-MM-DDhhmmss",
                        // "YYYY-MM-DD hhmmss", "YYYY-MM-DD hh:mmss" and finally "YYYY-MM-DD
                        // hh:mm:ss". A stored value shorter than 12 characters makes one of the
                        // Inserts throw ArgumentOutOfRangeException.
                        lastSync = lastSync.Insert(4, "-");
                        lastSync = lastSync.Insert(7, "-");
                        lastSync = lastSync.Insert(10, " ");
                        lastSync = lastSync.Insert(13, ":");
                        lastSync = lastSync.Insert(16, ":");
                    }
                }
            }
            return lastSync;
        }

        public string GetSyncCount()
        {
            string path = System.IO.Path.Combine(Define.startupPath_App, "PDADB");
            string PlanSyncCount = "";
            using (var sqlite = new SQLitePCL.SQLiteConnection(path))
            {
                string sql = Define.SQL_SYNC_PLAN;
                using (var stmt = sqlite.Prepare(sql))
                {
                    // The loop keeps overwriting, so the last row's first column wins; with no
                    // rows the method returns "".
                    while (stmt.Step() == SQLitePCL.SQLiteResult.ROW)
                    {
                        PlanSyncCount = stmt[0].ToString();
                    }
                }
            }
            return PlanSyncCount;
        }

        /// <summary>
        /// These loaders each open RFIDDB, step through one query from Define, and append a new row
        /// object per result row. They never clear the list, so calling one twice duplicates its
        /// entries.
        /// </summary>
        public void SaveListTakeOverDept()
        {
            string path = System.IO.Path.Combine(Define.startupPath_App, "RFIDDB");
            using (var sqlite = new SQLitePCL.SQLiteConnection(path))
            {
                string sql = Define.SQL_EDYC_DEPT1;
                using (var stmt = sqlite.Prepare(sql))
                {
                    while (stmt.Step() == SQLitePCL.SQLiteResult.ROW)
                    {
                        TakeOverDept dept = new TakeOverDept();
                        dept.majordept = stmt[0].ToString();
                        dept.deptcode = stmt[1].ToString();
                        this.listTakeOverDept.Add(dept);
                    }
                }
            }
        }

        /// <summary>
        /// Fills listMoveDivision with move/movecode pairs in query order.
        /// </summary>
        public void SaveListMoveDivision()
        {
            string path = System.IO.Path.Combine(Define.startupPath_App, "RFIDDB");
            using (var sqlite = new SQLitePCL.SQLiteConnection(path))
            {
                string sql = Define.SQL_EDGB;
                using (var stmt = sqlite.Prepare(sql))
                {
                    while (stmt.Step() == SQLitePCL.SQLiteResult.ROW)
                    {
                        TakeOverDept move = new TakeOverDept();
                        move.move = stmt[0].ToString();
                        move.movecode = stmt[1].ToString();
                        listMoveDivision.Add(move);
                    }
                }
            }
        }


        /// <summary>
        /// Fills listProductState with state/statecode pairs.
        /// </summary>
        public void SaveListProductState()
        {
            string path = System.IO.Path.Combine(Define.startupPath_App, "RFIDDB");
            using (var sqlite = new SQLitePCL.SQLiteConnection(path))
            {
                string sql = Define.SQL_ITEMSTAT;
                using (var stmt = sqlite.Prepare(sql))
                {
                    while (stmt.Step() == SQLitePCL.SQLiteResult.ROW)
                    {
                        TakeOverDept state = new TakeOverDept();
                        state.state = stmt[0].ToString();
                        state.statecode = stmt[1].ToString();
                        listProductState.Add(state);
                    }
                }
            }
        }

        /// <summary>
        /// Fills listSellDivision with selldivision/selldivisioncode pairs.
        /// </summary>
        public void SaveListSellDivisioin()
        {
            string path = System.IO.Path.Combine(Define.startupPath_App, "RFIDDB");
            using (var sqlite = new SQLitePCL.SQLiteConnection(path))
            {
                string sql = Define.SQL_CBGB;
                using (var stmt = sqlite.Prepare(sql))
                {
                    while (stmt.Step() == SQLitePCL.SQLiteResult.ROW)
                    {
                        BYCBSubstanceInfo divi = new BYCBSubstanceInfo();
                        divi.selldivision = stmt[0].ToString();
                        divi.selldivisioncode = stmt[1].ToString();
                        listSellDivision.Add(divi);
                    }
                }
            }
        }

        /// <summary>
        /// Fills listSellArea with sellarea/sellareacode pairs.
        /// </summary>
        public void SaveListSellArea()
        {
            string path = System.IO.Path.Combine(Define.startupPath_App, "RFIDDB");
            using (var sqlite = new SQLitePCL.SQLiteConnection(path))
            {
                string sql = Define.SQL_BYCB_DEPT1;
                using (var stmt = sqlite.Prepare(sql))
                {
                    while (stmt.Step() == SQLitePCL.SQLiteResult.ROW)
                    {
                        BYCBSubstanceInfo area = new BYCBSubstanceInfo();
                        area.sellarea = stmt[0].ToString();
                        area.sellareacode = stmt[1].ToString();
                        listSellArea.Add(area);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the loaders above, this one replaces listWorkCancle outright, so each call gives
        /// a fresh list rather than appended rows.
        /// </summary>
        public void SaveListWorkCancle()
        {
            string path = System.IO.Path.Combine(Define.startupPath_App, "MASTER");
            using (var sqlite = new SQLite.SQLiteConnection(path, false))
            {
                // MASTER is the main connection, and PDADB and RFIDDB are attached under those
                // aliases so that SQL_JUCS_LIST can refer to tables in all three files in one
                // query.
                string path1 = string.Format("ATTACH '{0}\\PDADB' AS PDADB", Define.startupPath_App);
                sqlite.Execute(path1);
                string path2 = string.Format("ATTACH '{0}\\RFIDDB' AS RFIDDB", Define.startupPath_App);
                sqlite.Execute(path2);
                string sql = Define.SQL_JUCS_LIST;
                var query = sqlite.CreateCommand(sql);
                // ExecuteQuery creates one WorkCancleInfo per row and sets the properties whose
                // names match the columns; ischecked is not among them and stays false.
                listWorkCancle = query.ExecuteQuery<WorkCancleInfo>();
            }
        }

        private void MainPage_Tapped(object sender, TappedRoutedEventArgs e)
        {
            // Hides only tooltips opened by Button_Holding; the closing notice in ProgramClose
            // does not set the flag and is not hidden here.
            if (isView_Tooltip)
            {
                grdTooltip.Visibility = Visibility.Collapsed;
                isView_Tooltip = false;
            }
        }
        private void Button_Holding(object sender, HoldingRoutedEventArgs e)
        {
            // The Button type check and the exact content text choose which help text appears; a
            // button whose content matches no branch shows the grid with whatever text it held
            // before.
            if (sender.GetType() == typeof(Button))
            {
                isView_Tooltip = true;
                grdTooltip.Visibility = Visibility.Visible;
                if ((sender as Button).Content.ToString() == "취득검수")
                {
                    txbTitle_Tooltip.Text = "취득검수";
                    txbContent_Tooltip.Text = "이상이 없는 물품에 발행된 태그를 부착 후, 취득검수를 실시합니다.";
                }
                else if ((sender as Button).Content.ToString() == "물품조사")
                {
                    txbTitle_Tooltip.Text = "물품조사";
                    txbContent_Tooltip.Text = "태그가 부착된 물품을 조사합니다.";
                }
                else if ((sender as Button).Content.ToString() == "이동요청")
                {
                    txbTitle_Tooltip.Text = "이동요청";
                    txbContent_Tooltip.Text = "태그가 부착된 이후 물품의 사용부서가 변경될 경우, 리더 단말기를 이용하여 이동합니다.";
                }
                else if ((sender as Button).Content.ToString() == "인수확인")
                {
                    txbTitle_Tooltip.Text = "인수확인";
                    txbContent_Tooltip.Text = "타 부서로 이동요청 한 물품에 대해서 인수확인합니다.";
                }
                else if ((sender as Button).Content.ToString() == "불용결정")
                {
                    txbTitle_Tooltip.Text = "불용결정";
                    txbContent_Tooltip.Text = "내구연한이 만료된 물품을 대상으로 불용결정 할 물품을 결정합니다.";
                }
                else if ((sender as Button).Content.ToString() == "불용처분")
                {
                    txbTitle_Tooltip.Text = "불용처분";
                    txbContent_Tooltip.Text = "불용결정에서 등록된 처분대상 물품을 확인하여 처분합니다.";
                }
                else if ((sender as Button).Content.ToString() == "엑셀취소")
                {
                    txbTitle_Tooltip.Text = "엑셀취소";
                    txbContent_Tooltip.Text = "엑셀 출력 후, 리더기 안의 엑셀 파일을 지울 때 사용합니다.";
                }
                else if ((sender as Button).Content.ToString() == "작업취소")
                {
                    txbTitle_Tooltip.Text = "작업취소";
                    txbContent_Tooltip.Text = "물품의 정보를 목록에서 삭제합니다. 리더기 상에서 리딩 후, 동기화 전에 수행해야 합니다.";
                }
                else if ((sender as Button).Content.ToString() == "수시조사")
                {
                    txbTitle_Tooltip.Text = "수시조사";
                    txbContent_Tooltip.Text = "물품관리대장에 등재된 물품 등이 대상이며, 조사 시작 후 종료 시까지 대상부서에서는 물품의 취득/이동/처분관리 등의 처리가 불가능합니다.";
                }
                else if ((sender as Button).Content.ToString() == "종료")
                {
                    txbTitle_Tooltip.Text = "종료";
                    txbContent_Tooltip.Text = "프로그램을 종료합니다.";
                }
            }
        }

        //메뉴 버튼 클릭시 이벤트
        private async void PageToConnect_Tapped(object sender, TappedRoutedEventArgs e)
        {
            // The tile's Tag has the form "KEY-ARG". senderval[0] selects the branch and
            // senderval[1] goes to OBVALIA_List_CE, so a CE tile whose Tag has no '-' throws
            // IndexOutOfRangeException.
            Grid grd = (Grid)sender;
            string[] senderval = grd.Tag.ToString().Split('-');
            // The reader is released before navigating so that the next page can open it; this is
            // the same close sequence as ProgramClose but with RF closed first.
            RFClose();
            await Task.Delay(TimeSpan.FromSeconds(0.2));
            SDDisconnect();
            switch (senderval[0])
            {
                case "CDGS":
                    this.obvalia_List_CE = new OBVALIA_List_CE(senderval[0], senderval[1], this);
                    obvalia_Login.Content = this.obvalia_List_CE;
                    break;

                case "MPJS":
                    // The survey page opens only when the host has at least one plan. Otherwise
                    // the user is told it is not the survey period, and the reader is reopened
                    // because the menu stays in view.
                    if(obvalia_Login.listPlan.Count() > 0)
                    {
                        this.obvalia_List_MPJSHH = new OBVALIA_List_MPJSHH(this);
                        obvalia_Login.Content = this.obvalia_List_MPJSHH;
                    }
                    else
                    {
                        MessageBox.Show("재물조사 기간이 아닙니다.", "물품조사");
                        RFOpen();
                        readercs.SD_Connect();
                    }
                    break;
                case "EDYC":
                    this.obvalia_List_CE = new OBVALIA_List_CE(senderval[0], senderval[1], this);
                    obvalia_Login.Content = this.obvalia_List_CE;
                    break;
                case "ISWI":
                    this.obvalia_List_CE = new OBVALIA_List_CE(senderval[0], senderval[1], this);
                    obvalia_Login.Content = this.obvalia_List_CE;
                    break;
                case "BYGJ":
                    this.obvalia_List_CE = new OBVALIA_List_CE(senderval[0], senderval[1], this);
                    obvalia_Login.Content = this.obvalia_List_CE;
                    break;
                case "BYCB":
                    this.obvalia_List_CE = new OBVALIA_List_CE(senderval[0], senderval[1], this);
                    obvalia_Login.Content = this.obvalia_List_CE;
                    break;
                // Excel cancel stays on this page, so the reader is reopened right away.
                // ExcelCancel is async void, which means the reopen runs while its confirmation
                // dialog may still be open.
                case "ECCS":
                    ExcelCancel();
                    RFOpen();
                    readercs.SD_Connect();
                    break;
                case "JUCS":
                    // The work-cancel list must be loaded before the page is built, since
                    // OBVALIA_List_JUCS receives this page and can read listWorkCancle from it.
                    SaveListWorkCancle();
                    this.obvalia_List_JUCS = new OBVALIA_List_JUCS(this);
                    obvalia_Login.Content = this.obvalia_List_JUCS;
                    break;
                case "SSJS":
                    this.obvalia_List_SSJS = new OBVALIA_List_SSJS(this);
                    obvalia_Login.Content = this.obvalia_List_SSJS;
                    break;
            }
        }

        //excel 파일 제거 메서드
        private async void ExcelCancel()
        {
            // Uses the same isendinit guard and confirm/cancel dialog pattern as ProgramClose.
            if (isendinit == false)
            {
                MessageDialog dialog1 = new MessageDialog("잠시 기다려 주십시요.");
                await dialog1.ShowAsync();
            }
            else
            {
                MessageDialog dialog1 = new MessageDialog("엑셀 파일을 삭제합니다.");
                dialog1.Commands.Clear();
                dialog1.Commands.Add(new UICommand { Label = "확인", Id = 0 });
                dialog1.Commands.Add(new UICommand { Label = "취소", Id = 1 });

                var res = await dialog1.ShowAsync();
                if ((int)res.Id == 0)
                {
                    String pDBPath = Path.Combine(Define.startupPath_App, "PDADB");
                    using (SQLite.SQLiteConnection sqlite = new SQLite.SQLiteConnection(pDBPath, false))
                    {
                        // Removes every excel row whose tag_id is not empty; rows with an empty
                        // tag_id are kept.
                        string query = "DELETE FROM excel WHERE tag_id != ''";
                        sqlite.Execute(query);
                    }
                    // This is called only after the delete's connection has been disposed, so the
                    // PDADB file is closed when the host acts on it.
                    obvalia_Login.DBFileCopy_ToPicture();
                }
            }
        }

        
        /// <summary>
        /// Thin wrappers so that list pages holding this page can open and close the RF side.
        /// </summary>
        public void RFOpen()
        {
            readercs.RF_Open();
        }
        public void RFClose()
        {
            readercs.RF_Close();
        }
        /// <summary>
        /// Reader events can arrive off the UI thread, so the work is posted to the main view's
        /// dispatcher.
        /// </summary>
        private async void readercs_ConnectionStatusChanged(object sender, SledConnectionStatusArgs e)
        {
            try
            {
                await Windows.ApplicationModel.Core.CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, async () =>
                {
                    // On a disconnect the handler tries to wake the sled and reconnects only if
                    // the wake returns ERROR_SUCCESS; any other code leaves it disconnected until
                    // the next event.
                    if (e.status == ConnectionStatus.Disconnected)
                    {
                        int SetSledWakeUp = readercs.SD_SetSledWakeUp();
                        if (SetSledWakeUp == (int)ExceptionType.ERROR_SUCCESS)
                        {
                            readercs.SD_Connect();
                        }
                    }
                });
            }
            catch (Exception)
            {
                MessageBox.Show("SDConnect 오류1", "SDConnect");
            }
        }
        private async void readercs_SledConnectionStatusChanged(object sender, SledConnectionStatusArgs e)
        {
            try
            {
                await Windows.ApplicationModel.Core.CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, async () =>
                {
                    // A Connected status is paired with a message; for any message other than
                    // "Disconnected Success" the handler wakes the sled and reconnects as above.
                    if (e.status == ConnectionStatus.Connected && e.message != "Disconnected Success")
                    {
                        int SetSledWakeUp = readercs.SD_SetSledWakeUp();
                        if (SetSledWakeUp == (int)ExceptionType.ERROR_SUCCESS)
                        {
                            readercs.SD_Connect();
                        }
                    }
                    else if (e.status == ConnectionStatus.Connected && e.message == "Disconnected Success")
                    {
                        // A Connected status carrying "Disconnected Success" instead shuts down
                        // the RFID service.
                        readercs.SD_SetRfidServiceDeinitialize();
                    }
                });
            }
            catch (Exception)
            {
                MessageBox.Show("SDConnect 오류2", "SDConnect");
            }
        }

        /// <summary>
        /// Used by the close paths and by list pages before they hand the reader back.
        /// </summary>
        public void SDDisconnect()
        {
            readercs.SD_Disconnect();
        }

        private void TxbBattery_Tapped(object sender, TappedRoutedEventArgs e)
        {
            GetBattery();
        }

        private void GetBattery()
        {
            // The result does not come back from this call; it arrives later through
            // BatteryStatusChecked.
            readercs.SD_GetBatteryStatus();
        }

        private async void readercs_BatteryStatusChecked(object sender, int level)
        {
            try
            {
                // The level is applied on the UI thread, and any failure while doing so is
                // ignored, so the old text stays.
                await Windows.ApplicationModel.Core.CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                {
                    // A level of 85 shows as "RFID 배터리 : 85%".
                    this.txbBattery.Text = "RFID 배터리 : " + level.ToString() + "%";
                });
            }
            catch (Exception)
            {
            }
        }
    }
}
