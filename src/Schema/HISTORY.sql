-- HISTORY : 단말기 설정 (sqlite3 HISTORY < HISTORY.sql)
CREATE TABLE RF_db (
    USR_SID   TEXT,                -- 마지막 로그인 사용자
    DEVICE_ID TEXT,                -- 단말기 ID
    RF_POWER  TEXT                 -- RF 출력
);
