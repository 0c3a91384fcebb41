using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace RFIDIM_Mobile
{
    //공용 값과 SQL (테이블은 Schema 폴더의 *.sql)
    public static class Define
    {
        //DB 파일을 복사해 쓰는 앱 로컬 폴더
        public static string startupPath_App;
        //단말기 ID (MAC.txt)
        public static string MacAdress;
        //RF 출력 (HISTORY RF_db)
        public static string RFpower;
        public static bool isCheckRFPower;

        //이름으로 시각적 트리의 자식 찾기 (컨트롤 템플릿 안 포함)
        public static T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found && (child as FrameworkElement)?.Name == childName)
                    return found;
                T inChild = FindChild<T>(child, childName);
                if (inChild != null)
                    return inChild;
            }
            return null;
        }

        #region license, HISTORY
        //{0} MAC : 사용 여부, 등록되지 않은 단말기는 ''
        public const string SQL_LICENSE = "SELECT IFNULL((SELECT USE_YN FROM TBL_LICENSE WHERE MAC = '{0}'), '')";

        public const string SQL_RF_POWER = "SELECT RF_POWER FROM RF_db";
        public const string SQL_RF_POWER_UPDATE = "UPDATE RF_db SET RF_POWER = '{0}'";
        public const string SQL_RF_DEVICE_ID = "SELECT IFNULL(USR_SID, ''), IFNULL(DEVICE_ID, '') FROM RF_db";
        //{0} 사용자 ID, {1} MAC
        public const string SQL_RF_DEVICE_ID_INSERT = "INSERT INTO RF_db (USR_SID, DEVICE_ID) VALUES ('{0}', '{1}')";
        public const string SQL_RF_DEVICE_ID_UPDATE = "UPDATE RF_db SET USR_SID = '{0}', DEVICE_ID = '{1}'";
        #endregion

        #region RFIDDB
        //{0} 사용자 ID, {1} {2} 오늘 : 0 ID, 1 이름, 2 부서코드, 3 부서명
        public const string SQL_LOGIN = "SELECT USR_SID, USR_NAM, DEPT_CODE, DEPT_NM FROM Emt_List WHERE USR_SID = '{0}' AND ST_YMD <= '{1}' AND END_YMD >= '{2}'";
        public const string SQL_AUTHDEPT2 = "SELECT DEPT_CODE, DEPT_NM, UP_DEPT_CODE, DEL_YMD FROM TBL_DEPT";
        //{0} 사용자 ID
        public const string SQL_AUTHDEPT1 = "SELECT DEPT_CODE FROM TBL_AUTHDEPT WHERE USR_SID = '{0}'";
        //{0} {1} 오늘 : 진행 중인 조사계획
        public const string SQL_JMJSPLAN = "SELECT JMJS_TITLE, ST_YMD, END_YMD, JMJS_YEAR FROM TBL_JMJS3000M WHERE ST_YMD <= '{0}' AND END_YMD >= '{1}'";

        //콤보 박스 : 0 이름, 1 코드
        public const string SQL_EDYC_DEPT1 = "SELECT DEPT_NM, DEPT_CODE FROM TBL_DEPT WHERE DEL_YMD = '' ORDER BY DEPT_NM";
        public const string SQL_EDGB = "SELECT CODE_NM, CODE FROM TBL_CODE WHERE CODE_GB = 'EDGB' ORDER BY CODE";
        public const string SQL_ITEMSTAT = "SELECT CODE_NM, CODE FROM TBL_CODE WHERE CODE_GB = 'ITEMSTAT' ORDER BY CODE";
        public const string SQL_CBGB = "SELECT CODE_NM, CODE FROM TBL_CODE WHERE CODE_GB = 'CBGB' ORDER BY CODE";
        public const string SQL_BYCB_DEPT1 = "SELECT CODE_NM, CODE FROM TBL_CODE WHERE CODE_GB = 'CBAREA' ORDER BY CODE";
        #endregion

        #region PDADB
        //{0} 조사 연도 : 부서명, 전체, 완료, 미완료, 부서코드
        public const string SQL_JMJSANAL_GET = "SELECT DEPT_NM, TOTAL_CNT, FINISH_CNT, UNFINISH_CNT, DEPT_CODE FROM TBL_JMJSANAL WHERE JMJS_YEAR = '{0}' ORDER BY DEPT_NM";
        public const string SQL_LASTSYNC = "SELECT SYNC_DT FROM TBL_SYNC ORDER BY SYNC_DT DESC LIMIT 1";
        public const string SQL_SYNC_PLAN = "SELECT COUNT(*) FROM TBL_WORK";
        #endregion

        #region MASTER (+ ATTACH RFIDDB, PDADB)
        private const string SQL_ITEM = "SELECT * FROM TBL_ITEM ";

        //{0} 태그 ID, {1} TAG_PROC 목록 : 동기화 대기 작업이 없는 물품
        public const string SQL_READ_LIST2 = SQL_ITEM + "WHERE TAG_ID = '{0}' AND TAG_PROC IN ({1}) AND PURC_SNO NOT IN (SELECT PURC_SNO FROM PDADB.TBL_WORK WHERE WORK_GB <> 'JMJS')";
        //{0} 태그 ID : 물품조사 하지 않은 물품
        public const string SQL_JMJS_LIST1 = SQL_ITEM + "WHERE TAG_ID = '{0}' AND PURC_SNO NOT IN (SELECT PURC_SNO FROM PDADB.TBL_WORK WHERE WORK_GB = 'JMJS')";
        //{0} 부서코드 : 부서의 물품조사 미등록 물품
        public const string SQL_JMJS_List2 = SQL_ITEM + "WHERE DEPT_CODE = '{0}' AND PURC_SNO NOT IN (SELECT PURC_SNO FROM PDADB.TBL_WORK WHERE WORK_GB = 'JMJS')";
        //{0} 부서코드 : 수시조사 부서의 물품
        public const string SQL_NBJS_LIST2 = SQL_ITEM + "WHERE DEPT_CODE = '{0}'";
        public const string SQL_READ_LIST_TEST = SQL_ITEM;

        //동기화 대기 작업
        public const string SQL_JUCS_LIST = "SELECT DISTINCT I.ATCL_CAT_NM, W.PURC_SNO, I.CODE_CTN FROM PDADB.TBL_WORK W JOIN TBL_ITEM I ON I.PURC_SNO = W.PURC_SNO ORDER BY W.PURC_SNO";
        //{0} PURC_SNO
        public const string SQL_JUCS_SET = "DELETE FROM PDADB.TBL_WORK WHERE PURC_SNO = '{0}'";
        public const string SQL_EXCEL_SET = "INSERT INTO PDADB.EXCEL (PURC_SNO, TAG_ID) SELECT PURC_SNO, TAG_ID FROM TBL_ITEM WHERE PURC_SNO = '{0}'";

        private const string TODAY = "strftime('%Y%m%d', 'now', 'localtime')";
        //{0} MAC, {1} 사용자 ID, {2} PURC_SNO
        public const string SQL_CDGS_SET = "INSERT INTO PDADB.TBL_WORK (WORK_GB, MAC, USR_SID, PURC_SNO, WORK_YMD) VALUES ('CDGS', '{0}', '{1}', '{2}', " + TODAY + ")";
        public const string SQL_ISHI_SET = "INSERT INTO PDADB.TBL_WORK (WORK_GB, MAC, USR_SID, PURC_SNO, WORK_YMD) VALUES ('ISWI', '{0}', '{1}', '{2}', " + TODAY + ")";
        //{0} MAC, {1} 인수부서, {2} 이동일자, {3} 사용자 ID, {4} 이동구분, {5} 물품상태, {6} 사유, {7} PURC_SNO
        public const string SQL_EDYC_SET = "INSERT INTO PDADB.TBL_WORK (WORK_GB, MAC, TAKE_DEPT_CODE, WORK_YMD, USR_SID, MOVE_GB, ITEM_STAT, REASON, PURC_SNO) VALUES ('EDYC', '{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}', '{7}')";
        //{0} MAC, {1} 불용일자, {2} 사용자 ID, {3} 물품상태, {4} 사유, {5} PURC_SNO
        public const string SQL_BYGJ_SET = "INSERT INTO PDADB.TBL_WORK (WORK_GB, MAC, WORK_YMD, USR_SID, ITEM_STAT, REASON, PURC_SNO) VALUES ('BYGJ', '{0}', '{1}', '{2}', '{3}', '{4}', '{5}')";
        //{0} MAC, {1} 처분지역, {2} 가격, {3} 처분일자, {4} 사용자 ID, {5} 처분구분, {6} 원가, {7} 사유, {8} PURC_SNO
        public const string SQL_BYCB_SET = "INSERT INTO PDADB.TBL_WORK (WORK_GB, MAC, SELL_AREA, SELL_PRICE, WORK_YMD, USR_SID, SELL_GB, COST_CHK, REASON, PURC_SNO) VALUES ('BYCB', '{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}', '{7}', '{8}')";
        //{0} PURC_SNO, {1} 사용자 ID, {2} MAC, {3} PURC_SNO : 같은 물품은 한 번만
        public const string SQL_JMJS_SET = "INSERT INTO PDADB.TBL_WORK (WORK_GB, PURC_SNO, USR_SID, MAC, WORK_YMD) SELECT 'JMJS', '{0}', '{1}', '{2}', " + TODAY + " WHERE NOT EXISTS (SELECT 1 FROM PDADB.TBL_WORK WHERE WORK_GB = 'JMJS' AND PURC_SNO = '{3}')";
        #endregion
    }
}
