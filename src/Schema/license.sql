-- license : 라이선스 홈페이지에서 승인된 단말기 (sqlite3 license < license.sql)
-- 승인 행은 라이선스 홈페이지(PC)만 기록한다: 이 스키마는 행을 넣지 않는다.
CREATE TABLE TBL_LICENSE (
    MAC    TEXT PRIMARY KEY,       -- 단말기 ID 17자리
    USE_YN TEXT                    -- 사용 여부 (N = 사용 불가)
);
