/*
 * Checks the menu page's database readers: the last sync time, the count of pending work, the five
 * combo lists and the work-cancel list. Pages are built without a constructor, so each combo list
 * is given an empty list before its Save method fills it.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static RFIDIM_Mobile.OBVALIA_Mobile_CEDlg;

namespace RFIDIM_Mobile.Tests
{
    // 메뉴 : 최종 동기화 일시, 동기화 대기 건수, 콤보 박스 목록, 작업취소 목록
    public class MenuTests
    {
        readonly OBVALIA_Mobile_CEDlg menu = TestDb.Page<OBVALIA_Mobile_CEDlg>();

        public MenuTests()
        {
            TestDb.Create();
        }

        [Fact]
        public void Last_sync_is_the_newest_one_shown_as_date_and_time_and_blank_before_any()
        {
            // An empty TBL_SYNC gives an empty string. SQL_LASTSYNC sorts in descending order, so
            // 20261205174501 wins and is shown as 2026-12-05 17:45:01.
            Assert.Equal("", TestDb.Call(menu, "GetLastSync"));

            TestDb.Exec("PDADB", "INSERT INTO TBL_SYNC VALUES ('20261205174501'), ('20261201093015');");
            Assert.Equal("2026-12-05 17:45:01", TestDb.Call(menu, "GetLastSync"));
        }

        [Fact]
        public void Combo_lists_hold_current_depts_and_each_code_group_in_name_code_order()
        {
            // 폐지과 has a DEL_YMD, so the DEL_YMD = '' filter drops it. Each code group has one row,
            // so Single also proves the CODE_GB filter.
            TestDb.Exec("RFIDDB", @"INSERT INTO TBL_DEPT (DEPT_CODE, DEPT_NM, DEL_YMD) VALUES ('A1', '총무과', ''), ('A2', '폐지과', '20250101');
                INSERT INTO TBL_CODE VALUES ('EDGB', '1', '부서이동'), ('ITEMSTAT', '2', '정상'), ('CBGB', '3', '매각'), ('CBAREA', '4', '서울');");
            menu.listTakeOverDept = new List<TakeOverDept>();
            menu.listMoveDivision = new List<TakeOverDept>();
            menu.listProductState = new List<TakeOverDept>();
            menu.listSellDivision = new List<BYCBSubstanceInfo>();
            menu.listSellArea = new List<BYCBSubstanceInfo>();

            menu.SaveListTakeOverDept();
            menu.SaveListMoveDivision();
            menu.SaveListProductState();
            menu.SaveListSellDivisioin();
            menu.SaveListSellArea();

            TakeOverDept dept = Assert.Single(menu.listTakeOverDept);
            Assert.Equal(("총무과", "A1"), (dept.majordept, dept.deptcode));
            Assert.Equal(("부서이동", "1"), (Assert.Single(menu.listMoveDivision).move, menu.listMoveDivision[0].movecode));
            Assert.Equal(("정상", "2"), (Assert.Single(menu.listProductState).state, menu.listProductState[0].statecode));
            Assert.Equal(("매각", "3"), (Assert.Single(menu.listSellDivision).selldivision, menu.listSellDivision[0].selldivisioncode));
            Assert.Equal(("서울", "4"), (Assert.Single(menu.listSellArea).sellarea, menu.listSellArea[0].sellareacode));
        }

        [Fact]
        public void Recorded_work_is_counted_and_listed_once_per_item_for_cancelling()
        {
            TestDb.Exec("MASTER", @"INSERT INTO TBL_ITEM (PURC_SNO, TAG_ID, ATCL_CAT_NM, CODE_CTN) VALUES
                ('P1', 'T1', '노트북', '구매'), ('P2', 'T2', '책상', '기증');");
            // With no TBL_WORK rows, the count is the string 0.
            Assert.Equal("0", menu.GetSyncCount());

            TestDb.Master(string.Format(Define.SQL_CDGS_SET, "EF500WNLESPBBA000", "user01", "P1"));
            // P1 now has two work rows, which count as 2. SQL_JUCS_LIST's DISTINCT folds them into
            // one cancel entry, and P2 has no work, so it does not appear.
            TestDb.Master(string.Format(Define.SQL_JMJS_SET, "P1", "user01", "EF500WNLESPBBA000", "P1"));

            Assert.Equal("2", menu.GetSyncCount());
            menu.SaveListWorkCancle();
            WorkCancleInfo work = Assert.Single(menu.listWorkCancle);
            Assert.Equal(("노트북", "P1", "구매"), (work.ATCL_CAT_NM, work.PURC_SNO, work.CODE_CTN));
        }
    }
}
