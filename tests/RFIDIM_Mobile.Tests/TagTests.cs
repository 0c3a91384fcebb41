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
    }
}
