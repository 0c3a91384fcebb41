/*
 * Runs the work SQL from Define with RFIDDB and PDADB attached to MASTER, as the work screens do.
 * The constructor seeds four items in depts A1 and B1 with different TAG_PROC values. Tests write
 * work rows with the SQL_*_SET statements, then check which items the lookups still return, what
 * each row stores, and what GetSyncCount reports.
 */
using System.Linq;
using Xunit;
using static RFIDIM_Mobile.OBVALIA_Login;

namespace RFIDIM_Mobile.Tests
{
    // 작업 : 태그로 물품 찾기, 작업 기록, 작업취소, 엑셀
    public class WorkTests
    {
        const string Mac = "EF500WNLESPBBA000";

        public WorkTests()
        {
            TestDb.Create();
            TestDb.Exec("MASTER", @"INSERT INTO TBL_ITEM (PURC_SNO, TAG_ID, TAG_PROC, DEPT_CODE, DEPT_NM, ATCL_CAT_NM, CHG_AMT) VALUES
                ('P1', 'T1', '03', 'A1', '총무과', '노트북', 1500000),
                ('P2', 'T2', '05', 'A1', '총무과', '책상', 200000),
                ('P3', 'T3', '21', 'B1', '의사과', '의자', 50000),
                ('P4', 'T4', '31', 'B1', '의사과', '복사기', 3000000);");
        }

        /// <summary>
        /// Found keeps only PURC_SNO and sorts it, so item sets compare regardless of query order.
        /// </summary>
        static string[] Found(string sql) => TestDb.Master<TagReadInfo>(sql).Select(i => i.PURC_SNO).OrderBy(p => p).ToArray();

        [Fact]
        public void Tag_lookup_keeps_the_works_tag_states_and_drops_items_with_pending_work()
        {
            // The second argument is spliced in as an IN list. T1's TAG_PROC of 03 matches '03',
            // '03' but not '05', '23'.
            Assert.Equal(new[] { "P1" }, Found(string.Format(Define.SQL_READ_LIST2, "T1", "'03', '03'")));
            Assert.Empty(Found(string.Format(Define.SQL_READ_LIST2, "T1", "'05', '23'")));
            TagReadInfo item = Assert.Single(TestDb.Master<TagReadInfo>(string.Format(Define.SQL_READ_LIST2, "T2", "'05', '23'")));
            Assert.Equal(("책상", "A1", "총무과", "200000", "T2"), (item.ATCL_CAT_NM, item.DEPT_CODE, item.DEPT_NM, item.CHG_AMT, item.TAG_ID));

            // SQL_READ_LIST2 excludes only work types other than JMJS, so P2 stays after its
            // survey. The CDGS row then hides P1.
            TestDb.Master(string.Format(Define.SQL_JMJS_SET, "P2", "user01", Mac, "P2"));
            Assert.Equal(new[] { "P2" }, Found(string.Format(Define.SQL_READ_LIST2, "T2", "'05', '23'")));

            TestDb.Master(string.Format(Define.SQL_CDGS_SET, Mac, "user01", "P1"));
            Assert.Empty(Found(string.Format(Define.SQL_READ_LIST2, "T1", "'03', '03'")));
        }

        [Fact]
        public void Each_work_is_recorded_with_its_callers_arguments_and_cancelled_by_item()
        {
            var menu = TestDb.Page<OBVALIA_Mobile_CEDlg>();
            TestDb.Master(string.Format(Define.SQL_CDGS_SET, Mac, "user01", "P1"));
            TestDb.Master(string.Format(Define.SQL_ISHI_SET, Mac, "user01", "P3"));
            TestDb.Master(string.Format(Define.SQL_EDYC_SET, Mac, "B1", "20261210", "user01", "M1", "S1", "부서 이전", "P2"));
            TestDb.Master(string.Format(Define.SQL_BYGJ_SET, Mac, "20261211", "user01", "S2", "고장", "P4"));
            TestDb.Master(string.Format(Define.SQL_BYCB_SET, Mac, "서울", "10000", "20261212", "user01", "C1", "Y", "매각", "P4"));
            // Five inserts, one per work type, give 5. P4 has two of them, BYGJ and BYCB.
            Assert.Equal("5", menu.GetSyncCount());

            // Joining the columns with | checks every stored argument, in order, in one string.
            string Work(string gb, string columns) => TestDb.Scalar($"SELECT {columns} FROM TBL_WORK WHERE WORK_GB = '{gb}'");
            Assert.Equal(Mac + "|user01|P1", Work("CDGS", "MAC || '|' || USR_SID || '|' || PURC_SNO"));
            // SQL_ISHI_SET stores the code ISWI, so the row is looked up under that code.
            Assert.Equal(Mac + "|user01|P3", Work("ISWI", "MAC || '|' || USR_SID || '|' || PURC_SNO"));
            Assert.Equal(Mac + "|B1|20261210|user01|M1|S1|부서 이전|P2",
                Work("EDYC", "MAC || '|' || TAKE_DEPT_CODE || '|' || WORK_YMD || '|' || USR_SID || '|' || MOVE_GB || '|' || ITEM_STAT || '|' || REASON || '|' || PURC_SNO"));
            Assert.Equal(Mac + "|20261211|user01|S2|고장|P4",
                Work("BYGJ", "MAC || '|' || WORK_YMD || '|' || USR_SID || '|' || ITEM_STAT || '|' || REASON || '|' || PURC_SNO"));
            Assert.Equal(Mac + "|서울|10000|20261212|user01|C1|Y|매각|P4",
                Work("BYCB", "MAC || '|' || SELL_AREA || '|' || SELL_PRICE || '|' || WORK_YMD || '|' || USR_SID || '|' || SELL_GB || '|' || COST_CHK || '|' || REASON || '|' || PURC_SNO"));

            // Both P4 rows are deleted, so the count drops from 5 to 3 and P4 leaves the ordered
            // cancel list.
            TestDb.Master(string.Format(Define.SQL_JUCS_SET, "P4"));
            Assert.Equal("3", menu.GetSyncCount());
            menu.SaveListWorkCancle();
            Assert.Equal(new[] { "P1", "P2", "P3" }, menu.listWorkCancle.Select(w => w.PURC_SNO));
        }

        [Fact]
        public void Survey_lists_read_items_and_the_depts_unsurveyed_items_and_records_an_item_once()
        {
            var menu = TestDb.Page<OBVALIA_Mobile_CEDlg>();
            Assert.Equal(new[] { "P3" }, Found(string.Format(Define.SQL_JMJS_LIST1, "T3")));
            Assert.Equal(new[] { "P1", "P2" }, Found(string.Format(Define.SQL_JMJS_List2, "A1")));

            TestDb.Master(string.Format(Define.SQL_JMJS_SET, "P2", "user01", Mac, "P2"));
            // The repeat adds nothing: NOT EXISTS finds the JMJS row for the fourth argument, P2,
            // so the count stays 1.
            TestDb.Master(string.Format(Define.SQL_JMJS_SET, "P2", "user01", Mac, "P2"));

            Assert.Equal("1", menu.GetSyncCount());
            Assert.Empty(Found(string.Format(Define.SQL_JMJS_LIST1, "T2")));
            Assert.Equal(new[] { "P1" }, Found(string.Format(Define.SQL_JMJS_List2, "A1")));
        }

        [Fact]
        public void Ad_hoc_survey_lists_all_of_one_depts_items()
        {
            // SQL_NBJS_LIST2 filters by dept only, so the CDGS row on P3 does not hide it.
            TestDb.Master(string.Format(Define.SQL_CDGS_SET, Mac, "user01", "P3"));
            Assert.Equal(new[] { "P3", "P4" }, Found(string.Format(Define.SQL_NBJS_LIST2, "B1")));
        }

        [Fact]
        public void Excel_export_adds_the_items_tag_and_the_menus_excel_cancel_clears_them()
        {
            // P1's PURC_SNO and TAG_ID are copied into PDADB.EXCEL, and the unqualified EXCEL
            // below is found through the attached PDADB.
            TestDb.Master(string.Format(Define.SQL_EXCEL_SET, "P1"));

            ExcelTag row = Assert.Single(TestDb.Master<ExcelTag>("select TAG_ID from EXCEL"));
            Assert.Equal("T1", row.TAG_ID);

            // SQLite names are case-insensitive, so excel and tag_id reach the same table and
            // column. T1 is not empty, so it is deleted.
            TestDb.Exec("PDADB", "DELETE FROM excel WHERE tag_id != ''");
            Assert.Empty(TestDb.Master<ExcelTag>("select * from EXCEL"));
        }
    }
}
