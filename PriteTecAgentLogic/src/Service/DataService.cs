/*
 * Stores monitor values as timestamped records in a local database table through
 * MonitorHistoryDbImpl, and reads them back while dropping those older than one day. Save stamps
 * each value with the current time. GetRecords calls Clear, reads up to a given count, deletes the
 * fetched records older than the cutoff and returns the rest. A static flag lets only one
 * GetRecords run at a time; a concurrent caller gets an empty list immediately. Each call opens
 * its own MonitorHistoryDbImpl instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using PriteTec.Common;
using PriteTec.Common.Db;
using PriteTec.Common.Db.Records;
using PriteTec.Common.Utils;

namespace PriteTec.Agent.Logic.Service
{
    public class DataService
    {
        /// <summary>
        /// logger 객체
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 최대 기록 관리 회수
        /// </summary>
        private const int MAX_COUNT = 10080; // 60 * 24 * 7
        /// <summary>
        /// 1일 의 milliseconds
        /// </summary>
        private const long ONE_DAY = 86400000L; // 24 * 60 * 60 * 1000 
        /// <summary>
        /// 1주일 의 milliseconds
        /// </summary>
        private const long ONE_WEEK = 604800000L; // 7 * 24 * 60 * 60 * 1000 
        /// <summary>
        /// 데이터베이스 이름
        /// </summary>
        private const string DB_NAME = "pritetec_agent_data_new.db";
        /// <summary>
        /// 테이블 이름
        /// </summary>
        private const string DB_TABLE_NAME = "PRITETEC_AGENT_HISTORY";
        /// <summary>
        /// 인스턴스 생성자 
        /// </summary>
        /// <returns></returns>
        public static DataService NewInstance()
        {
            return new DataService();
        }
        /// <summary>
        /// 데이터 저장
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Save(string value)
        {
            // Null or empty input returns false before any record is built or the database is
            // touched.
            if (String.IsNullOrEmpty(value)) return false;
            var result = false;
            var record = new MonitorRecord();
            try
            {
                if (String.IsNullOrEmpty(value))
                {
                    return false;
                }
                record.TimeStamp = DateTimeConverter.GetCurrentUnixTime();
                record.MonitorValue = value;
                result = MonitorHistoryDbImpl.NewInstance(DB_NAME, DB_TABLE_NAME).Add(record);
            }
            finally
            {
                // The finally block logs the result and record even when Add throws; the exception
                // itself still propagates to the caller.
                NcLogger.Debug(logger, "DB INSERT RESULT : " + result);
                NcLogger.Debug(logger, record.ToStringExt());
            }
            return result;
        }
        /// <summary>
        /// 이력 기록 조회
        /// </summary>
        /// <returns></returns>
        public List<MonitorRecord> GetRecords()
        {
            // Uses MAX_COUNT, 10080 records, which is one per minute for a week per its comment.
            return GetRecords(MAX_COUNT);
        }
        /// <summary>
        /// 조회 중인지 여부를 구한다.
        /// </summary>
        private static bool isHandle = false;
        /// <summary>
        /// Guards the check and set of isHandle.
        /// </summary>
        private static readonly object handleLock = new object();
        /// <summary>
        /// 이력 기록 조회
        /// </summary>
        /// <param name="count"></param>
        public List<MonitorRecord> GetRecords(int count)
        {
            NcLogger.Debug(logger, "Handle() Started");
            var ret = new List<MonitorRecord>();
            // The flag is checked and set under the lock, so exactly one caller enters. Others log
            // a warning and return an empty list instead of waiting.
            lock (handleLock)
            {
                if (isHandle)
                {
                    NcLogger.Warn(logger, "Get Records still running");
                    return ret;
                }
                isHandle = true;
            }
            try
            {
                // The cutoff is the current time minus ONE_DAY (86400000). For example, a current
                // time of 1,700,000,000,000 gives 1,699,913,600,000.
                var basetime = DateTimeConverter.GetCurrentUnixTime()
                            - ONE_DAY;
                var dbImpl = MonitorHistoryDbImpl.NewInstance(DB_NAME, DB_TABLE_NAME);
                dbImpl.Clear(basetime);
                var list = dbImpl.GetRecords(count);
                if (null != list)
                {
                    NcLogger.Debug(logger, "full data's count : " + list.Count);
                }
                if (list.Count == 0)
                {
                    return ret;
                }
                var deleteList = new List<MonitorRecord>();
                for (int i = 0; i < list.Count; i++)
                {
                    NcLogger.Debug(logger,
                            "handle index : " + i + " timestamp : "
                                    + list[i].TimeStamp + " baseTimeStamp : "
                                    + basetime);
                    // A record stamped exactly at the cutoff is kept. Anything earlier is queued
                    // for deletion by its Id.
                    if (list[i].TimeStamp >= basetime)
                    {
                        ret.Add(list[i]);
                    }
                    else
                    {
                        deleteList.Add(list[i]);
                    }
                }
                if (deleteList.Count > 0)
                {
                    for (int i = 0; i < deleteList.Count; i++)
                    {
                        dbImpl.Delete(deleteList[i].Id);
                    }
                }
                NcLogger.Debug(logger, "handle data's count : " + ret.Count);
                return ret;
            }
            finally
            {
                // The flag is reset in finally, so an early return or an exception still lets the
                // next caller in.
                isHandle = false;
            }
        }

        /// <summary>
        /// 이력 기록 삭제
        /// </summary>
        /// <param name="record"></param>
        /// <returns></returns>
        public bool Remove(MonitorRecord record)
        {
            // A null record returns false without opening the database.
            if (record == null)
            {
                return false;
            }
            return MonitorHistoryDbImpl.NewInstance(DB_NAME, DB_TABLE_NAME).Delete(record.Id);
        }
    }
}
