/*
 * Runs the login page's loading steps against new database files, on a page built without its
 * constructor. Each test seeds only the tables it needs, then checks the page's lists, private
 * fields or the static Define values. Private members are reached by name through reflection, so
 * renaming them breaks these tests at run time, not at build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static RFIDIM_Mobile.OBVALIA_Login;

namespace RFIDIM_Mobile.Tests
{
    // 로그인 : 라이선스, 권한 부서, 조사계획, 조사구 배정표, RF 출력
    public class LoginTests
    {
        /// <summary>
        /// GetUninitializedObject skips the page constructor, so every list field starts null. The
        /// constructor below gives the loaders empty lists.
        /// </summary>
        readonly OBVALIA_Login login = TestDb.Page<OBVALIA_Login>();

        public LoginTests()
        {
            TestDb.Create();
            login.listDeptInfo = new List<DeptInfo>();
            TestDb.Set(login, "listTotalDeptInfo", new List<DeptInfo>());
            login.listPlan = new List<Plan>();
            login.listMPJSInfo = new List<MPJSInfo>();
        }

        [Fact]
        public void License_is_refused_for_an_unregistered_device_and_for_a_refused_one()
        {
            // SQL_LICENSE's IFNULL turns an unregistered MAC into an empty string, while a
            // registered MAC yields its USE_YN, here N.
            TestDb.Exec("license", "INSERT INTO TBL_LICENSE VALUES ('EF500WNLESPBBA001', 'N')");

            Define.MacAdress = "EF500WNLESPBBA000";
            TestDb.Call(login, "CheckLicense");
            Assert.Equal("", TestDb.Get<string>(login, "LicenseUse"));

            Define.MacAdress = "EF500WNLESPBBA001";
            TestDb.Call(login, "CheckLicense");
            Assert.Equal("N", TestDb.Get<string>(login, "LicenseUse"));
        }

        [Fact]
        public void Depts_are_the_users_authorized_depts_with_all_their_sub_depts()
        {
            TestDb.Exec("RFIDDB", @"INSERT INTO TBL_DEPT (DEPT_CODE, DEPT_NM, UP_DEPT_CODE) VALUES
                ('A', '본청', ''), ('A1', '총무과', 'A'), ('A11', '총무팀', 'A1'), ('A111', '문서반', 'A11'),
                ('B', '의회', ''), ('B1', '의사과', 'B');
                INSERT INTO TBL_AUTHDEPT VALUES ('user01', 'A1'), ('user02', 'B');");
            // userinfo comes through the static import of OBVALIA_Login. Only id is set, because
            // SQL_AUTHDEPT1 filters on USR_SID.
            userinfo = new MemberInfo { id = "user01" };

            login.LoadDeptList(null);

            // user01 holds A1 only, so the result is A1 with its descendants two levels down (A11,
            // A111), and the A and B branches stay out. Sorting makes the check independent of
            // load order.
            Assert.Equal(new[] { "A1", "A11", "A111" }, login.listDeptInfo.Select(d => d.deptcode).OrderBy(c => c));
            Assert.Equal("총무과", login.listDeptInfo.Single(d => d.deptcode == "A1").deptname);
        }

        [Fact]
        public void Only_survey_plans_running_today_are_loaded()
        {
            // Dates are relative to today, so the test holds on any run date. Only the window from
            // yesterday to today contains today.
            string Day(int days) => DateTime.Today.AddDays(days).ToString("yyyyMMdd");
            TestDb.Exec("RFIDDB", $@"INSERT INTO TBL_JMJS3000M VALUES
                ('지난 조사', '{Day(-30)}', '{Day(-1)}', '2025'),
                ('정기 재물조사', '{Day(-1)}', '{Day(0)}', '2026'),
                ('다음 조사', '{Day(1)}', '{Day(30)}', '2027');");

            login.LoadPlanList(null);

            Plan plan = Assert.Single(login.listPlan);
            Assert.Equal(("정기 재물조사", Day(-1), Day(0), "2026"), (plan.planTitle, plan.startYMD, plan.endYMD, plan.planYear));
        }

        [Fact]
        public void Assignment_table_holds_the_plan_years_rows_only_and_none_without_a_plan()
        {
            TestDb.Exec("PDADB", @"INSERT INTO TBL_JMJSANAL VALUES
                ('2026', 'A1', '총무과', 10, 4, 6), ('2025', 'A1', '총무과', 9, 9, 0);");

            // Passing new object[] { null } hands the method a single null argument. With no plan
            // loaded, no year is known and nothing is added.
            TestDb.Call(login, "LoadMPJSHHList", new object[] { null });
            Assert.Empty(login.listMPJSInfo);

            // With the 2026 plan, only the 2026 row is kept. Its integer counts come back as
            // strings.
            login.listPlan.Add(new Plan { planYear = "2026" });
            TestDb.Call(login, "LoadMPJSHHList", new object[] { null });

            MPJSInfo row = Assert.Single(login.listMPJSInfo);
            Assert.Equal(("총무과", "10", "4", "6", "A1"), (row.deptname, row.totalnum, row.finishnum, row.unfinishnum, row.deptcode));
        }

        [Fact]
        public void RF_power_stored_by_the_options_page_is_read_at_login()
        {
            // The statics are shared between tests, so they are reset first. The inserted row
            // leaves RF_POWER unset, so the flag must stay false until the update stores 25.
            Define.RFpower = null;
            Define.isCheckRFPower = false;
            TestDb.Exec("HISTORY", string.Format(Define.SQL_RF_DEVICE_ID_INSERT, "user01", "EF500WNLESPBBA000"));

            TestDb.Call(login, "GetRF_Power");
            Assert.False(Define.isCheckRFPower);

            TestDb.Exec("HISTORY", string.Format(Define.SQL_RF_POWER_UPDATE, "25"));
            TestDb.Call(login, "GetRF_Power");
            Assert.True(Define.isCheckRFPower);
            Assert.Equal("25", Define.RFpower);
        }

        [Fact]
        public void Device_id_is_stored_once_and_then_updated()
        {
            // IFNULL in SQL_RF_DEVICE_ID turns null columns into empty strings, so ToString never
            // meets null.
            List<string[]> Rows()
            {
                var rows = new List<string[]>();
                using (var db = new SQLitePCL.SQLiteConnection(System.IO.Path.Combine(Define.startupPath_App, "HISTORY")))
                using (var statement = db.Prepare(Define.SQL_RF_DEVICE_ID))
                    while (statement.Step() == SQLitePCL.SQLiteResult.ROW)
                        rows.Add(new[] { statement[0].ToString(), statement[1].ToString() });
                return rows;
            }

            Assert.Empty(Rows());
            TestDb.Exec("HISTORY", string.Format(Define.SQL_RF_DEVICE_ID_INSERT, "user01", "EF500WNLESPBBA000"));
            TestDb.Exec("HISTORY", string.Format(Define.SQL_RF_DEVICE_ID_UPDATE, "user02", "EF500WNLESPBBA009"));

            // The update has no WHERE clause, so it rewrites the one row instead of adding a
            // second.
            Assert.Equal(new[] { "user02", "EF500WNLESPBBA009" }, Assert.Single(Rows()));
        }
    }
}
