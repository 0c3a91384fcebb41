/*
 * Runs the login page of the handheld asset-management app. On construction it copies MAC.txt and
 * five database files from the ITIS folder in the Pictures library into the app's local folder,
 * reads a 17-character device id from MAC.txt, and sets isComplateCopy once the copy finishes.
 * Login taps are refused until that flag is set. A login then reads the RF power and license
 * state, looks up the typed id in RFIDDB, fills the user's department, plan and assignment lists,
 * records the device in HISTORY, copies PDADB and HISTORY back to Pictures, and swaps the page
 * content for OBVALIA_Mobile_CEDlg. Errors that end the app go through ErrorMessage, whose only
 * button closes it, and nested classes hold the rows read from the databases for binding.
 */
namespace RFIDIM_Mobile
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using SQLitePCL;
    using Windows.ApplicationModel.Core;
    using Windows.Devices.HumanInterfaceDevice;
    using Windows.Storage;
    using Windows.System.Profile;
    using Windows.Storage.Streams;
    using Windows.Foundation;
    using Windows.UI;
    using Windows.UI.Core;
    using Windows.UI.Popups;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Input;
    using SQLite;
    using Windows.Graphics.Display;

    public sealed partial class OBVALIA_Login : Page
    {
        /// <summary>
        /// Page handed in through the constructor and kept for the lifetime of this login page.
        /// </summary>
        private MainPage mainPage;
        #region
        //저장된 라이센스 확인 값
        private string LicenseUse;

        //저장된 Mac Adress 확인 값
        private string txtfileContent;

        //파일들과 비교 값 : true 기존과 다름, false 기존과 같음
        private bool DekeyPdadbFlag;
        /// <summary>
        /// Same meaning as the flag above, one per database file copied at startup.
        /// </summary>
        private bool DekeyMasterFlag;
        private bool DekeyRfiddbFlag;
        private bool DekeyLicenseFlag;
        private bool DekeyHistoryFlag;

        /// <summary>
        /// Public flag that other pages can read; it is not assigned inside this class.
        /// </summary>
        public bool DekeyEnd;
        /// <summary>
        /// Set to true by LoadCDJSList only after listTagReadInfo has been filled from the MASTER
        /// query, so readers can tell whether the list is ready.
        /// </summary>
        public bool listTagReadFlag;

        //툴팁
        private bool isView_Tooltip;

        //폰 > 내PC에 파일을 폰으로 복사할 때 복사가 완료 되거나 오류가 났을 경우: true, 복사 하고 있을 경우 : false
        public bool isComplateCopy;

        /// <summary>
        /// True while the startup copy is running; set back to false when the ITIS folder has to be
        /// created or when all five database files have been copied.
        /// </summary>
        public bool isCheckServerMessage;

        //계속해서 로그인 페이지를 누를 경우 
        private OBVALIA_Mobile_CEDlg obvalia_Mobile_CEDlg;

        //폰에서 그림파일을 불러오기 위한 변수들
        StorageFolder storageFolder = null;
        /// <summary>
        /// Handle to MAC.txt in the ITIS folder, either found or freshly created by
        /// DBFileCopy_FromPicture.
        /// </summary>
        StorageFile file_MAC = null;

        //사용자 정보 리스트
        //계속해서 로그인 페이지를 누를 경우 데이터가 넘어오지 않게 static 으로 설정함 -> 계속해서 로그인 페이지를 누를 경우 null이 할당됨
        public static MemberInfo userinfo;
        //계속해서 로그인 페이지를 누를 경우 데이터를 가지고 있어야 하므로 static X
        public List<MemberInfo> listUserInfo = new List<MemberInfo>();

        //조사자(부서) 정보 리스트
        public List<DeptInfo> listDeptInfo = new List<DeptInfo>();
        /// <summary>
        /// Flat list of every department row from RFIDDB. DeptAuthority searches it to walk the
        /// department tree, while listDeptInfo receives only the departments the user may see.
        /// </summary>
        private List<DeptInfo> listTotalDeptInfo = new List<DeptInfo>();
        //계획검증(경제총조사 조사구 배정표) 정보 리스트
        public List<MPJSInfo> listMPJSInfo = new List<MPJSInfo>();
        //계획검증(상세) 정보 리스트
        public List<TagReadInfo> listTagReadInfo;
        //조사계획 정보 리스트
        public List<Plan> listPlan = new List<Plan>();

        #endregion

        #region
        /// <summary>
        /// Pan offset and scale captured at the start of a touch gesture. Page_ManipulationDelta
        /// adds the cumulative gesture values to these, so each gesture is measured from where it
        /// began rather than from the last frame.
        /// </summary>
        private Point startingTranslation;
        private double startingScale;
        #endregion
        /// <summary>
        /// The constructor starts the file copy and does not wait for it, because
        /// DBFileCopy_FromPicture is async void. The page can therefore be shown and tapped before
        /// the databases reach the local folder, which is why Login_Tapped checks isComplateCopy.
        /// </summary>
        public OBVALIA_Login(MainPage inputMainPage)
        {
            this.InitializeComponent();
            mainPage = inputMainPage;
            DBFileCopy_FromPicture();
        }

        #region
        #region
        //시작
        protected override void OnNavigatedTo(Windows.UI.Xaml.Navigation.NavigationEventArgs e)
        {

        }

        //로그인 버튼
        void Login_Tapped(object sender, TappedRoutedEventArgs e)
        {
            // Blocks login while a copy in either direction is running. Both copy methods clear
            // isComplateCopy at the start and set it again only after their last file has been
            // copied.
            if (!isComplateCopy)

            {
                MessageBox.Show("데이터를 로딩 중입니다. \n잠시후 로그인 해주세요", "RFID행정망자산관리");
            }
            else
            {
                // RF power is read first and the license second. Both read databases that the
                // startup copy placed in the local folder, and a failure in GetRF_Power opens the
                // closing dialog.
                GetRF_Power();
                CheckLicense();
                // LicenseUse holds the value from the last row the license query returned. "N" and
                // the empty string both show a dialog whose OK button exits the app. Any other
                // value goes on to the id check.
                switch (LicenseUse)
                {
                    case "N":
                        ErrorMessage("사용할 수 없는 라이선스 입니다.\n라이선스 홈페이지에 등록해 주세요.\n확인 버튼을 누르면 어플이 종료 됩니다.", "RFID행정망자산관리");
                        break;
                    case "":
                        ErrorMessage("등록되지 않은 라이선스 입니다.\n라이선스 홈페이지에 등록해 주세요.\n확인 버튼을 누르면 어플이 종료 됩니다.", "RFID행정망자산관리");
                        break;
                    default:
                        // The id is typed into a PasswordBox, so its Password property holds the
                        // login id. An empty entry keeps the user on the page and returns keyboard
                        // focus to the box.
                        if (pwbID.Password == "" || pwbID.Password == null)
                        {
                            MessageBox.Show("아이디를 입력해 주세요", "RFID행정망자산관리");
                            pwbID.Focus(Windows.UI.Xaml.FocusState.Keyboard);
                        }
                        else
                        {
                            // Login proceeds only while DekeyRfiddbFlag is false. Otherwise the
                            // tap has no effect.
                            if (DekeyRfiddbFlag == false)
                            {
                                // LoadUserList leaves id null when no row matches the typed id and
                                // today's date, and that null is how an unknown user is detected
                                // here.
                                userinfo = LoadUserList();
                                if (userinfo.id != null)
                                {
                                    // The order of these calls matters. LoadDeptList and
                                    // SaveDevice read userinfo.id, so userinfo must already be
                                    // set. LoadMPJSHHList reads listPlan[0], so LoadPlanList must
                                    // run before it.
                                    LoadDeptList(null);
                                    LoadPlanList(null);
                                    LoadMPJSHHList(null);
                                    SaveDevice();
                                    // The next page receives this instance so it can read the
                                    // lists filled above. Assigning it to Content replaces
                                    // everything shown on the login page.
                                    obvalia_Mobile_CEDlg = new OBVALIA_Mobile_CEDlg(this);
                                    this.Content = obvalia_Mobile_CEDlg;
                                }
                                else
                                {
                                    MessageBox.Show("등록되지 않은 아이디 입니다. \n아이디 확인 후 다시 입력해 주세요", "로그인");
                                    pwbID.Focus(Windows.UI.Xaml.FocusState.Keyboard);
                                }
                            }
                        }
                        break;
                }
            }

        }

        //SQL 문자열에 넣을 값의 작은따옴표 처리
        private static string EscapeSql(string value)
        {
            // Doubles every single quote so a value can sit inside a quoted SQL literal; for
            // example a'b becomes a''b. A null input returns null.
            return value?.Replace("'", "''");
        }

        //동기화 완료 후 단말기의 ID 업데이트
        void SaveDevice()
        {
            // The whole method is guarded: any exception from either database step or from
            // starting the copy back shows the closing dialog.
            try
            {
                string deviceID = "";
                string dbPath_History = Path.Combine(Define.startupPath_App, "HISTORY");
                using (var db = new SQLitePCL.SQLiteConnection(dbPath_History))
                {
                    string SQL = Define.SQL_RF_DEVICE_ID;
                    using (var statement = db.Prepare(SQL))
                    {
                        while (statement.Step() == SQLiteResult.ROW)
                        {
                            // Column 1 of the last row returned becomes the stored device id. No
                            // rows leaves it as the empty string, which selects the insert branch
                            // below.
                            deviceID = statement[1].ToString();
                        }
                    }
                }
                // The lookup above uses SQLitePCL, but the write here goes through a second
                // connection from the sqlite-net library, whose Execute runs a statement that
                // returns no rows.
                using (var db = new SQLite.SQLiteConnection(dbPath_History, false))
                {
                    if (deviceID == "")
                    {
                        string SQL = string.Format(Define.SQL_RF_DEVICE_ID_INSERT, EscapeSql(userinfo.id), EscapeSql(Define.MacAdress));
                        db.Execute(SQL);
                    }
                    else
                    {
                        string SQL = string.Format(Define.SQL_RF_DEVICE_ID_UPDATE, EscapeSql(userinfo.id), EscapeSql(Define.MacAdress));
                        db.Execute(SQL);
                    }
                }
                // Copies the updated HISTORY and PDADB back to the Pictures folder so a connected
                // PC sees the device record. The call is not awaited, so login continues while the
                // copy runs.
                DBFileCopy_ToPicture();
            }
            catch (Exception ex)
            {
                ErrorMessage("HISTORY DB에 RF_db 테이블이 없습니다.\n앱을 종료합니다.", "SaveDevice 오류");
            }
        }

        //라이센스 사용 여부 가져오기
        void CheckLicense()
        {
            // The license database is opened from the startup path under the same name the startup
            // copy uses, so it must have been copied before this runs.
            string dbPath_license = Path.Combine(Define.startupPath_App, "license");
            using (var db = new SQLitePCL.SQLiteConnection(dbPath_license))
            {
                string SQL = string.Format(Define.SQL_LICENSE, EscapeSql(Define.MacAdress));
                using (var statement = db.Prepare(SQL))
                {
                    while (statement.Step() == SQLiteResult.ROW)
                    {
                        // If several rows match this device's MAC value, the last one read wins.
                        // Column 0 holds the license state compared in Login_Tapped.
                        LicenseUse = statement[0].ToString();
                    }
                }
            }
        }

        //MAC.txt파일을 불러와 저장한 뒤 지정한 위치에 MAC.txt 파일이 없으면 저장 후 MAC 변수에 MAC.txt파일에 있는 Mac Adress 가져오기
        internal async void DBFileCopy_FromPicture()
        {
            // Marks the startup check as running before any file work starts.
            isCheckServerMessage = true;
            try
            {
                //그림에서 복사할 파일이 있는 폴더 경로 가져오기
                var picturesFolder = Windows.Storage.KnownFolders.PicturesLibrary;
                try
                {
                    // GetItemAsync throws when ITIS does not exist, so the catch below creates the
                    // folder and fetches it again.
                    storageFolder = await picturesFolder.GetItemAsync("ITIS") as StorageFolder;
                }
                catch (Exception ex)
                {
                    await picturesFolder.CreateFolderAsync("ITIS");
                    var offItem = await picturesFolder.GetItemAsync("ITIS");
                    // A newly created ITIS folder holds none of the database files, so the copy
                    // loop below will fail and show its dialog.
                    isCheckServerMessage = false;
                    storageFolder = offItem as StorageFolder;
                }
                //불러온 폴더 위치에 MAC.txt 파일이 있는지 확인하고 없으면 만들기
                bool checkFile = true;
                // GetFileAsync throws when MAC.txt is missing, so a failed lookup sets checkFile
                // to false.
                try
                {
                    file_MAC = await storageFolder.GetFileAsync("MAC.txt");
                }
                catch (Exception ex)
                {
                    checkFile = false;
                }
                if (!checkFile)
                {
                    //기본 폴더 위치에 MAC.txt 파일이 없으면 MAC.txt 만들기
                    var file = await storageFolder.CreateFileAsync("MAC.txt");
                    //1) 파일에 쓰기 : 스트림
                    using (var fileStreamForWrite = (await file.OpenStreamForWriteAsync()))
                    {
                        using (StreamWriter writer = new StreamWriter(fileStreamForWrite))
                        {
                            // The new file is written with a fixed default line so that the
                            // substring step further down has text to read.
                            await writer.WriteAsync("phone:EF500WNLESPBBA000");
                        }
                    }
                    // The file is fetched again after its streams are closed so that file_MAC
                    // points at the finished file.
                    file_MAC = await storageFolder.GetFileAsync("MAC.txt");
                }
                #region UI Copy Picture File to LoacalFolder and Check Content of File_MAC
                //로컬 폴더에 그림과 같은 파일 복사 3종류 : StorageFile.CopyAsync(), StorageFile.MoveAsync(), StorageFile.CopyAndReplaceAsync()
                await file_MAC.CopyAsync(ApplicationData.Current.LocalFolder, "MAC", NameCollisionOption.ReplaceExisting);
                // MAC.txt is copied into the local folder under the name MAC, replacing any older
                // copy, and is then read from there.
                StorageFile tStorageFileForRead = await ApplicationData.Current.LocalFolder.GetFileAsync("MAC");
                //2) 파일에서 읽기 : 스트림
                using (StreamReader reader = new StreamReader(await tStorageFileForRead.OpenStreamForReadAsync()))
                {
                    txtfileContent = await reader.ReadToEndAsync();
                }
                try
                {
                    //MAC 값
                    Define.MacAdress = txtfileContent.Substring(6, 17);
                    // The id is shown on screen and can be held down to show a tooltip.
                    txtMac.Text = Define.MacAdress;
                }
                catch (Exception ex)
                {
                    ErrorMessage("1. 확인 버튼을 누르면 어플이 종료 됩니다. \n" +
                        "2. 단말기를 PC에 연결해 주세요. \n" +
                        "3. 내 PC/Windows Embedded Handheld/Phone/Pictures/ITIS/MAC.txt 파일에 단말기의 17자리 시리얼번호를 입력해 주세요.", "MAC.txt 파일 오류");
                }
                #endregion

                #region UI Copy Database File to LoacalFolder
                try
                {
                    bool flag = false;
                    StorageFile StorageFileForRead;
                    StorageFile StorageFileForInsert;
                    // The condition checks flag, which stays false, so the body runs once. A
                    // missing file makes GetFileAsync throw at that file, leaving isComplateCopy
                    // false and jumping to the catch.
                    do
                    {
                        StorageFileForRead = default(StorageFile);
                        StorageFileForInsert = default(StorageFile);
                        //DB파일 복사
                        StorageFileForRead = await storageFolder.GetFileAsync("RFIDDB");
                        StorageFileForInsert = await StorageFileForRead.CopyAsync(ApplicationData.Current.LocalFolder, "RFIDDB", NameCollisionOption.ReplaceExisting);

                        StorageFileForRead = await storageFolder.GetFileAsync("PDADB");
                        StorageFileForInsert = await StorageFileForRead.CopyAsync(ApplicationData.Current.LocalFolder, "PDADB", NameCollisionOption.ReplaceExisting);

                        StorageFileForRead = await storageFolder.GetFileAsync("MASTER");
                        StorageFileForInsert = await StorageFileForRead.CopyAsync(ApplicationData.Current.LocalFolder, "MASTER", NameCollisionOption.ReplaceExisting);

                        StorageFileForRead = await storageFolder.GetFileAsync("license");
                        StorageFileForInsert = await StorageFileForRead.CopyAsync(ApplicationData.Current.LocalFolder, "license", NameCollisionOption.ReplaceExisting);

                        StorageFileForRead = await storageFolder.GetFileAsync("HISTORY");
                        StorageFileForInsert = await StorageFileForRead.CopyAsync(ApplicationData.Current.LocalFolder, "HISTORY", NameCollisionOption.ReplaceExisting);

                        // Set only after all five copies succeed. From then on Login_Tapped lets a
                        // login through.
                        isComplateCopy = true;
                        isCheckServerMessage = false;
                    } while (flag == true);

                }
                catch (Exception ex)
                {
                    // Any missing database file ends here. The dialog lists the device setup
                    // steps, and its OK button closes the app.
                    ErrorMessage("1. 확인 버튼을 누르면 어플이 종료 됩니다. \n" +
                        "2. 단말기를 PC에 연결해 주세요. \n" +
                        "3. 내 PC/Windows Embedded Handheld/Phone/Pictures/ITIS/MAC.txt 파일에 단말기의 17자리 시리얼번호를 입력해 주세요. \n" +
                        "4. 라이선스 홈페이지에 단말기의 시리얼번호를 등록해 주세요. \n" +
                        "5. 라이선스 승인이 완료되면 RFID행정망자산관리를 실행하여 로그인 해주세요. \n" +
                        "6. 동기화 및 휴대용리더기 인증을 진행해 주세요.", "RFID행정망자산관리");
                }
                #endregion
            }
            catch (Exception ex)
            {

            }
        }

        //오류 발생 시 띄우는 팝업
        async void ErrorMessage(string errormsg, string errortitle)
        {
            // The dialog's only command has Id 0, so pressing OK always exits the app. The method
            // is async void, so its caller keeps running while the dialog is open.
            var messageDialog = new MessageDialog(errormsg, errortitle);
            messageDialog.Commands.Clear();
            messageDialog.Commands.Add(new UICommand { Label = "확인", Id = 0 });
            var result = await messageDialog.ShowAsync();
            if ((int)result.Id == 0)
            {
                Windows.UI.Xaml.Application.Current.Exit();
            }
        }

        //앱 > 내PC에 DB파일을 내 PC로 복사하기
        internal async void DBFileCopy_ToPicture()
        {
            // Clearing the flag blocks new logins until both files have been copied back. It
            // assumes ITIS exists, because DBFileCopy_FromPicture created it at startup.
            isComplateCopy = false;

            var PicturesFolder = Windows.Storage.KnownFolders.PicturesLibrary;
            var offItem = await PicturesFolder.GetItemAsync("ITIS");
            var storageFolder = offItem as StorageFolder;

            //앱Local > DB 파일 가져오기
            StorageFolder tStorageFolderForRead = ApplicationData.Current.LocalFolder;
            StorageFile tStorageFileForRead;

            // Only PDADB and HISTORY are copied back, the two files this login writes to.
            tStorageFileForRead = await tStorageFolderForRead.GetFileAsync("PDADB");
            await tStorageFileForRead.CopyAsync(storageFolder, "PDADB", NameCollisionOption.ReplaceExisting);

            tStorageFileForRead = await tStorageFolderForRead.GetFileAsync("HISTORY");
            await tStorageFileForRead.CopyAsync(storageFolder, "HISTORY", NameCollisionOption.ReplaceExisting);

            isComplateCopy = true;
        }

        //종료 버튼
        void End_Tapped(object sender, TappedRoutedEventArgs e)
        {
            // Closes the app at once with no confirmation.
            Windows.UI.Xaml.Application.Current.Exit();
        }
        #endregion
        #region
        //DB: RFIDDB - 사용자 갯수 - Emt_List : COUNT
        public MemberInfo LoadUserList()
        {
            // Returned even when the query fails or finds nothing, so callers must check id for
            // null rather than the object itself.
            MemberInfo memberInfo = new MemberInfo();
            try
            {
                var dbPath = Path.Combine(Define.startupPath_App, "RFIDDB");
                using (var db = new SQLitePCL.SQLiteConnection(dbPath))
                {
                    // The typed id is escaped and today's date is passed twice as eight digits
                    // (year, month, day), which the login query uses to match the account against
                    // a validity period.
                    string SQL_InputId = string.Format(Define.SQL_LOGIN, EscapeSql(pwbID.Password), System.DateTime.Now.ToString("yyyyMMdd"),
                        System.DateTime.Now.ToString("yyyyMMdd")); //ID체크
                    using (var statement = db.Prepare(SQL_InputId))
                    {
                        while (statement.Step() == SQLiteResult.ROW)
                        {
                            // If several rows match, the last one read wins. Only the id (column
                            // 0) and the department (column 3) are kept.
                            memberInfo.id = statement[0].ToString();
                            memberInfo.dept = statement[3].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure here, such as a missing table or file, shows an informational box
                // without closing the app. The id then stays null and login reports an unknown id.
                MessageBox.Show("1.RFID행정망자산관리를 실행합니다. \n2.윈도우 프로그램의 동기화 버튼을 눌러서 동기화를 실행해 주세요.", "RFID행정망자산관리");
            }
            return memberInfo;
        }

        //DB: RFIDDB - 조사계획 리스트 : TBL_JMJS3000M
        public void LoadPlanList(object inputdata)
        {
            // Adds to listPlan without clearing it first. Rows come in whatever order the plan
            // query returns them, and LoadMPJSHHList relies on index 0.
            var dbPath = Path.Combine(Define.startupPath_App, "RFIDDB");
            using (var db = new SQLitePCL.SQLiteConnection(dbPath))
            {
                // Today's date is passed twice as eight digits, which the plan query uses to
                // select plans whose period covers today.
                string SQL_InputId = string.Format(Define.SQL_JMJSPLAN, System.DateTime.Today.ToString("yyyyMMdd"),
                        System.DateTime.Today.ToString("yyyyMMdd"));
                using (var statement = db.Prepare(SQL_InputId))
                {
                    while (statement.Step() == SQLiteResult.ROW)
                    {
                        Plan plan = new Plan();
                        plan.planTitle = statement[0].ToString();
                        plan.startYMD = statement[1].ToString();
                        plan.endYMD = statement[2].ToString();
                        plan.planYear = statement[3].ToString();
                        listPlan.Add(plan);
                    }
                }
            }
        }

        //DB: RFIDDB - 조사자(부서1) 리스트 : 기관 정보
        public void LoadDeptList(object inputdata)
        {
            // Two passes over RFIDDB: first every department is loaded into listTotalDeptInfo,
            // then each department code granted to the user is expanded into itself and all of its
            // descendants.
            string t_DeptID = "";
            var dbPath = Path.Combine(Define.startupPath_App, "RFIDDB");
            using (var db = new SQLitePCL.SQLiteConnection(dbPath))
            {
                string SQL_AUTH = Define.SQL_AUTHDEPT2;
                using (var statement = db.Prepare(SQL_AUTH))
                {
                    while (statement.Step() == SQLiteResult.ROW)
                    {
                        DeptInfo deptInfo = new DeptInfo();
                        deptInfo.deptcode = statement[0].ToString();
                        deptInfo.deptname = statement[1].ToString();
                        deptInfo.updeptcode = statement[2].ToString();
                        deptInfo.deptdelymd = statement[3].ToString();
                        listTotalDeptInfo.Add(deptInfo);
                    }
                }
                SQL_AUTH = string.Format(Define.SQL_AUTHDEPT1, EscapeSql(userinfo.id)); //,로그인 아이디 입력 data.ID변수
                using (var statement = db.Prepare(SQL_AUTH))
                {
                    while (statement.Step() == SQLiteResult.ROW)
                    {
                        t_DeptID = statement[0].ToString();
                        // An empty department code is skipped so that it does not pull in every
                        // department whose parent code is empty.
                        if (t_DeptID != "")
                        {
                            DeptAuthority(t_DeptID);
                        }
                    }
                }
            }
        }

        //재귀 : 기관별 권한
        private void DeptAuthority(string getdeptcode)
        {
            // First adds the department itself, found by its own code, unless a department with
            // that code is already in listDeptInfo.
            var tempDeptInfos = listTotalDeptInfo.Where(w => w.deptcode == getdeptcode).OrderBy(o => o.deptname).ToList();
            foreach (var temp in tempDeptInfos)
            {
                var upDept = temp;
                if (listDeptInfo.Where(w => w.deptcode == upDept.deptcode).Count() < 1)
                {
                    listDeptInfo.Add(upDept);
                }
            }

            // Then takes the direct children, sorted by name, and recurses into each child that
            // was not already added. For example, if A has children C and B, and B has a child D,
            // the list gets A, B, D and then C. Because a department is only recursed into the
            // first time it is added, a parent loop in the data cannot recurse forever.
            var tempDeptInfos2 = listTotalDeptInfo.Where(w => w.updeptcode == getdeptcode).OrderBy(o => o.deptname).ToList();
            if (tempDeptInfos2.Count() > 0)
            {
                foreach (var temp in tempDeptInfos2)
                {
                    var upDept = temp;
                    if (listDeptInfo.Where(w => w.deptcode == upDept.deptcode).Count() < 1)
                    {
                        listDeptInfo.Add(upDept);
                        DeptAuthority(upDept.deptcode);
                    }
                }
            }

        }

        //DB: PDADB - 경제총조사 조사구 배정표 리스트 : TBL_JMJSANAL
        private void LoadMPJSHHList(object inputdata)
        {
            // Runs only when at least one plan was loaded. The year of the first plan in listPlan
            // selects the assignment rows.
            if (listPlan.Count() > 0)
            {
                var dbPath = Path.Combine(Define.startupPath_App, "PDADB");
                using (var db = new SQLitePCL.SQLiteConnection(dbPath))
                {
                    string SQL_InputId = string.Format(Define.SQL_JMJSANAL_GET, EscapeSql(listPlan[0].planYear));
                    using (var statement = db.Prepare(SQL_InputId))
                    {
                        while (statement.Step() == SQLiteResult.ROW)
                        {
                            MPJSInfo mpjsInfo = new MPJSInfo();
                            // Counts are kept as strings straight from the query columns, and the
                            // department code is read from column 4.
                            mpjsInfo.deptname = statement[0].ToString();
                            mpjsInfo.totalnum = statement[1].ToString();
                            mpjsInfo.finishnum = statement[2].ToString();
                            mpjsInfo.unfinishnum = statement[3].ToString();
                            mpjsInfo.deptcode = statement[4].ToString();
                            listMPJSInfo.Add(mpjsInfo);
                        }
                    }
                }
            }

        }
        //DB: 계획검증(상세) 리스트
        private void LoadCDJSList(object inputdata)
        {
            // Opens MASTER through sqlite-net and attaches RFIDDB under the name RFIDDB, so the
            // read query can use tables from both files in one statement.
            string dbPath_master = Path.Combine(Define.startupPath_App, "MASTER");
            using (SQLite.SQLiteConnection db = new SQLite.SQLiteConnection(dbPath_master, false))
            {
                string SQL = string.Format("ATTACH '{0}" + @"\RFIDDB' AS RFIDDB", Define.startupPath_App);
                db.Execute(SQL);

                SQL = Define.SQL_READ_LIST_TEST;
                var command = db.CreateCommand(SQL);
                // ExecuteQuery maps the result columns onto TagReadInfo properties by name, which
                // is why that class's property names match the column names.
                listTagReadInfo = command.ExecuteQuery<TagReadInfo>();
            }
            listTagReadFlag = true;
        }
        #endregion
        #region 툴팁
        //메뉴 누르면 툴팁 없어지게
        void MainPage_Tapped(object sender, TappedRoutedEventArgs e)
        {
            // A tap anywhere on the page hides the tooltip if it is showing; the flag prevents
            // resetting it when nothing is shown.
            if (isView_Tooltip == true)
            {
                grdTooltip.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                isView_Tooltip = false;
            }
        }

        #endregion

        //텍스트 길게 누르면 텍스트 툴팁 나타남
        #region HoldingRoutedEven
        private void Button_Holding(object sender, Windows.UI.Xaml.Input.HoldingRoutedEventArgs e)
        {
            // The control is identified by its exact type and then by its x:Name. Only txtMac and
            // pwbID have tooltip text; another TextBlock or PasswordBox still shows the grid with
            // whatever text it held last.
            if (sender.GetType() == typeof(TextBlock))
            {
                isView_Tooltip = true;
                grdTooltip.Visibility = Windows.UI.Xaml.Visibility.Visible;

                string strSender = ((TextBlock)sender).Name;    //클릭된 텍스트블럭을 String으로 형변환
                if (strSender == "txtMac")
                {
                    txbTitle_Tooltip.Text = "단말기 ID";
                    txbContent_Tooltip.Text = "단말기 ID 입니다.";
                }

            }
            else if (sender.GetType() == typeof(PasswordBox))
            {
                isView_Tooltip = true;
                grdTooltip.Visibility = Windows.UI.Xaml.Visibility.Visible;
                string strSender = ((PasswordBox)sender).Name;
                if (strSender == "pwbID")
                {
                    txbTitle_Tooltip.Text = "사용자 ID";
                    txbContent_Tooltip.Text = "사용자 ID를 입력해주세요.";
                }
            }
        }
        #endregion

        //HISTORY DB에서 RF 출력값 가져오기
        private void GetRF_Power()
        {
            // The RF power from the last row whose column 0 is not null is stored in Define along
            // with a flag saying it was found. If there are no rows, both Define values stay as
            // they were.
            try
            {
                string dbPath_History = Path.Combine(Define.startupPath_App, "HISTORY");
                using (var db = new SQLitePCL.SQLiteConnection(dbPath_History))
                {
                    string SQL = Define.SQL_RF_POWER;
                    using (var statement = db.Prepare(SQL))
                    {
                        while (statement.Step() == SQLiteResult.ROW)
                        {
                            if (statement[0] != null)
                            {
                                Define.RFpower = statement[0].ToString();
                                Define.isCheckRFPower = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A missing HISTORY table or file shows the closing dialog.
                ErrorMessage("HISTORY DB에 RF_db 테이블이 없습니다.\n앱을 종료합니다.", "GetRF_Power 오류");
            }
        }

        /// <summary>
        /// Stores the current pan and zoom so the delta handler can apply cumulative gesture values
        /// from this starting point.
        /// </summary>
        private void Page_ManipulationStarted(object sender, ManipulationStartedRoutedEventArgs e)
        {
            //화면 조작을 시작할 때 현재 화면이 갖는 값 할당
            startingTranslation = new Point(transForm.TranslateX, transForm.TranslateY);
            startingScale = transForm.ScaleX;
        }

        private void Page_ManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
        {
            // Panning is applied only when already zoomed in. The limits keep the page edges
            // inside the view: TranslateX stays between -(ScaleX - 1) × width and 0. For example,
            // at width 400 and scale 1.5 it is kept between -200 and 0. The limits use the scale
            // before this frame's change.
            if (transForm.ScaleX > 1)
            {
                //확대했을 때 컨트롤을 이동시키는 코드
                transForm.TranslateX = startingTranslation.X + e.Cumulative.Translation.X;
                transForm.TranslateY = startingTranslation.Y + e.Cumulative.Translation.Y;

                //바깥쪽으로 빠져나가는 부분을 막기 위해
                var wDelta = transForm.ScaleX * this.ActualWidth - this.ActualWidth;
                if (transForm.TranslateX >= 0)
                    transForm.TranslateX = 0;
                else if (Math.Abs(transForm.TranslateX) >= Math.Abs(wDelta))
                    transForm.TranslateX = -wDelta;

                var hDelta = transForm.ScaleY * this.ActualHeight - this.ActualHeight;
                if (transForm.TranslateY >= 0)
                    transForm.TranslateY = 0;
                else if (Math.Abs(transForm.TranslateY) >= Math.Abs(hDelta))
                    transForm.TranslateY = -hDelta;
            }
            // The new scale is the scale at gesture start times the cumulative pinch. Both axes
            // are kept equal, and the value is clamped to the range 1 to 2.
            transForm.ScaleY = transForm.ScaleX = startingScale * e.Cumulative.Scale;
            //최소 배율
            if (transForm.ScaleX <= 1)
            {
                // At the minimum scale the page is no longer enlarged, so the pan offset is reset
                // and the page snaps back into place.
                transForm.ScaleY = transForm.ScaleX = 1;
                transForm.TranslateX = transForm.TranslateY = 0;
            }
            //최대 배율
            else if (transForm.ScaleX >= 2)
            {
                transForm.ScaleY = transForm.ScaleX = 2;
            }
        }
        #endregion

        #region Class
        /// <summary>
        /// Holds the signed-in user. Only id and dept are filled in this class. The display
        /// properties raise PropertyChanged on every set, even when the value has not changed.
        /// </summary>
        public class MemberInfo : INotifyPropertyChanged
        {
            //DB에서 가져오는 값
            public string id;
            public string dept;
            public string updept;


            //화면에 출력하는 값
            public string _usrsid;
            /// <summary>
            /// The backing fields are public, so writing them directly skips the change
            /// notification.
            /// </summary>
            public string USR_SID
            {
                get { return _usrsid; }
                set
                {
                    _usrsid = value;
                    FirePropertyChanged("USR_SID");
                }
            }

            public string _usrnam;
            public string USR_NAM
            {
                get { return _usrnam; }
                set
                {
                    _usrnam = value;
                    FirePropertyChanged("USR_NAM");
                }
            }

            public string _deptcode;
            public string DEPT_CODE
            {
                get { return _deptcode; }
                set
                {
                    _deptcode = value;
                    FirePropertyChanged("DEPT_CODE");
                }
            }

            public string _deptnm;
            public string DEPT_NM
            {
                get { return _deptnm; }
                set
                {
                    _deptnm = value;
                    FirePropertyChanged("DEPT_NM");
                }
            }

            public string _stymd;
            public string ST_YMD
            {
                get { return _stymd; }
                set
                {
                    _stymd = value;
                    FirePropertyChanged("ST_YMD");
                }
            }

            public string _endymd;
            public string END_YMD
            {
                get { return _endymd; }
                set
                {
                    _endymd = value;
                    FirePropertyChanged("END_YMD");
                }
            }


            //PropertyChangedEventHandler는 값이 바뀔때 사용되는 이벤트로 값의 변화를 보기 위한 변수 
            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Raises PropertyChanged only when at least one handler is attached.
            /// </summary>
            protected void FirePropertyChanged(string propertyName)
            {
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// One row from the plan query. Dates and year are kept as the strings the query returns.
        /// </summary>
        public class Plan
        {
            public string planTitle;
            public string startYMD;
            public string endYMD;
            public string planYear;
        }

        /// <summary>
        /// Plain pair of a purchase serial number and a tag id, with no change notification.
        /// </summary>
        public class ExcelTag
        {
            public string PURC_SNO { get; set; }
            public string TAG_ID { get; set; }
        }

        //조사자(부서)
        public class DeptInfo : INotifyPropertyChanged
        {
            /// <summary>
            /// Private auto-properties serve as backing storage for the notifying properties below.
            /// </summary>
            private bool _ischecked { get; set; }

            private string _deptname { get; set; }

            private string _deptcode { get; set; }

            private string _deptdelymd { get; set; }

            private string _updeptcode { get; set; }

            /// <summary>
            /// A selection flag that is not filled from the database. It raises PropertyChanged so
            /// bound checkboxes update.
            /// </summary>
            public bool ischecked
            {
                get { return _ischecked; }
                set
                {
                    _ischecked = value;
                    FirePropertyChanged("ischecked");
                }
            }

            public string deptname
            {
                get { return _deptname; }
                set
                {
                    _deptname = value;
                    FirePropertyChanged("deptname");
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

            public string deptdelymd
            {
                get { return _deptdelymd; }
                set
                {
                    _deptdelymd = value;
                    FirePropertyChanged("deptdelymd");
                }
            }

            public string updeptcode
            {
                get { return _updeptcode; }
                set
                {
                    _updeptcode = value;
                    FirePropertyChanged("updeptcode");
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;
            protected void FirePropertyChanged(string propertyName)
            {
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        //계획검증(경제총조사 조사구 배정표)
        public class MPJSInfo : INotifyPropertyChanged
        {
            private bool _ischecked { get; set; }

            private string _deptname { get; set; }

            private string _totalnum { get; set; }

            private string _finishnum { get; set; }

            private string _unfinishnum { get; set; }

            private string _deptcode { get; set; }

            public bool ischecked
            {
                get { return _ischecked; }
                set
                {
                    _ischecked = value;
                    FirePropertyChanged("ischecked");
                }
            }

            public string deptname
            {
                get { return _deptname; }
                set
                {
                    _deptname = value;
                    FirePropertyChanged("deptname");
                }
            }

            public string totalnum
            {
                get { return _totalnum; }
                set
                {
                    _totalnum = value;
                    FirePropertyChanged("totalnum");
                }
            }

            public string finishnum
            {
                get { return _finishnum; }
                set
                {
                    _finishnum = value;
                    FirePropertyChanged("finishnum");
                }
            }

            public string unfinishnum
            {
                get { return _unfinishnum; }
                set
                {
                    _unfinishnum = value;
                    FirePropertyChanged("unfinishnum");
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

            public event PropertyChangedEventHandler PropertyChanged;
            protected void FirePropertyChanged(string propertyName)
            {
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        //계획검증(Detail)
        public class TagReadInfo : INotifyPropertyChanged
        {
            private bool _ischecked { get; set; }

            private string _productname { get; set; }

            private string _standardname { get; set; }

            private string _serialnum { get; set; }

            private string _purchasingyear { get; set; }

            private string _gaincode { get; set; }

            private string _tagcode { get; set; }

            private string _tagid { get; set; }

            private string _deptname { get; set; }

            private string _purchasingamount { get; set; }

            private string _majorcode { get; set; }

            private string _subcode { get; set; }

            private string _deptcode { get; set; }

            private string _saveplace { get; set; }

            private string _foregroundColor { get; set; }

            public bool ischecked
            {
                get { return _ischecked; }
                set
                {
                    _ischecked = value;
                    FirePropertyChanged("ischecked");
                }
            }

            public string ATCL_SIZ_NM
            {
                get { return _productname; }
                set
                {
                    _productname = value;
                    FirePropertyChanged("ATCL_SIZ_NM");
                }
            }

            public string ATCL_CAT_NM
            {
                get { return _standardname; }
                set
                {
                    _standardname = value;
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

            public string PURC_YMD
            {
                get { return _purchasingyear; }
                set
                {
                    _purchasingyear = value;
                    FirePropertyChanged("PURC_YMD");
                }
            }

            public string CODE_CTN
            {
                get { return _gaincode; }
                set
                {
                    _gaincode = value;
                    FirePropertyChanged("CODE_CTN");
                }
            }

            public string TAG_PROC
            {
                get { return _tagcode; }
                set
                {
                    _tagcode = value;
                    FirePropertyChanged("TAG_PROC");
                }
            }

            public string TAG_ID
            {
                get { return _tagid; }
                set
                {
                    _tagid = value;
                    FirePropertyChanged("TAG_ID");
                }
            }

            public string DEPT_NM
            {
                get { return _deptname; }
                set
                {
                    _deptname = value;
                    FirePropertyChanged("DEPT_NM");
                }
            }

            public string CHG_AMT
            {
                get { return _purchasingamount; }
                set
                {
                    _purchasingamount = value;
                    FirePropertyChanged("CHG_AMT");
                }
            }

            public string ATCL_CAT_NO
            {
                get { return _majorcode; }
                set
                {
                    _majorcode = value;
                    FirePropertyChanged("ATCL_CAT_NO");
                }
            }

            public string ATCL_SIZ_NO
            {
                get { return _subcode; }
                set
                {
                    _subcode = value;
                    FirePropertyChanged("ATCL_SIZ_NO");
                }
            }

            public string DEPT_CODE
            {
                get { return _deptcode; }
                set
                {
                    _deptcode = value;
                    FirePropertyChanged("DEPT_CODE");
                }
            }

            public string DEPO_PLC
            {
                get { return _saveplace; }
                set
                {
                    _saveplace = value;
                    FirePropertyChanged("DEPO_PLC");
                }
            }

            /// <summary>
            /// A colour value kept as a string. It is not set by the query in this class.
            /// </summary>
            public string foregroundColor
            {
                get { return _foregroundColor; }
                set
                {
                    _foregroundColor = value;
                    FirePropertyChanged("foregroundColor");
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;
            protected void FirePropertyChanged(string propertyName)
            {
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Holds three string options, each raising PropertyChanged when set.
        /// </summary>
        public class OptionInfo : INotifyPropertyChanged
        {
            private string _option1 { get; set; }

            private string _option2 { get; set; }

            private string _option3 { get; set; }

            public string option1
            {
                get { return _option1; }
                set
                {
                    _option1 = value;
                    FirePropertyChanged("option1");
                }
            }

            public string option2
            {
                get { return _option2; }
                set
                {
                    _option2 = value;
                    FirePropertyChanged("option2");
                }
            }

            public string option3
            {
                get { return _option3; }
                set
                {
                    _option3 = value;
                    FirePropertyChanged("option3");
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;
            protected void FirePropertyChanged(string propertyName)
            {
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
