/*
 * Exercises tag decoding and the read timer on the reading pages. Each page is built without a
 * constructor, so it has no reader object. TagId feeds BinaryTag's result into IncodingTag and
 * appends the last 14 characters unchanged. Tick starts a read under a context that collects
 * exceptions from async continuations.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Xunit;

namespace RFIDIM_Mobile.Tests
{
    // 읽기 : 슬레드가 보낸 문자열 10~21 (16진 12자리 = 6비트 문자 8개) + 22~35 = 태그 ID 22자리
    public class TagTests
    {
        const string Reported = "3005410D00" + "486244CB0CB6" + "00000000000017";

        static string TagId(object page) =>
            (string)TestDb.Call(page, "IncodingTag", TestDb.Call(page, "BinaryTag", Reported.Substring(10, 12))) + Reported.Substring(22, 14);

        [Fact]
        public void Each_reading_page_decodes_a_reported_tag_into_its_22_character_id()
        {
            Assert.Equal("RFID2026" + "00000000000017", TagId(TestDb.Page<OBVALIA_List_CE>()));
            Assert.Equal("RFID2026" + "00000000000017", TagId(TestDb.Page<OBVALIA_List_MPJS>()));
            Assert.Equal("RFID2026" + "00000000000017", TagId(TestDb.Page<OBVALIA_List_SSJS>()));
        }

        // async void 의 예외를 프로세스 대신 받아 둔다
        class CatchingContext : SynchronizationContext
        {
            public readonly List<Exception> Errors = new List<Exception>();

            /// <summary>
            /// Each continuation runs on the thread pool with this context reinstalled, so later
            /// awaits post here too. A thrown exception is stored under a lock instead of ending
            /// the process.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => ThreadPool.QueueUserWorkItem(_ =>
            {
                SetSynchronizationContext(this);
                try { d(state); } catch (Exception e) { lock (Errors) Errors.Add(e); }
            });
        }

        // 읽는 중에 1초 타이머가 돈다 : 리더가 없는(readercs null) 페이지라 리더를 부르면 예외가 남는다
        static List<Exception> Tick(object page, bool stopInTheDelay)
        {
            var context = new CatchingContext();
            var previous = SynchronizationContext.Current;
            // The flag is set before the read starts and is cleared below to stop it. The previous
            // context is restored in finally, so the test thread is left as it was.
            TestDb.Set(page, "isCheckTrigger", true);
            SynchronizationContext.SetSynchronizationContext(context);
            try { TestDb.Call(page, "InventoryStartAndStop", new object[] { null }); }
            finally { SynchronizationContext.SetSynchronizationContext(previous); }

            Thread.Sleep(150);
            if (stopInTheDelay) TestDb.Set(page, "isCheckTrigger", false);   // 두 번째 0.1초 안에 읽기 중지
            // Without a stop, the timer restarts the read, and calling the null reader throws
            // within 3 s. After a stop, the test waits only 300 ms, and no error may appear.
            SpinWait.SpinUntil(() => { lock (context.Errors) return context.Errors.Count > 0; }, stopInTheDelay ? 300 : 3000);
            return context.Errors;
        }

        [Fact]
        public void The_timer_restarts_a_read_that_gives_no_tags_but_not_one_stopped_in_its_delay()
        {
            foreach (object page in new object[] { TestDb.Page<OBVALIA_List_CE>(), TestDb.Page<OBVALIA_List_MPJS>() })
            {
                Assert.IsType<NullReferenceException>(Assert.Single(Tick(page, false)));
                Assert.Empty(Tick(page, true));
            }
        }
    }
}
