using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PriteTec.Agent.Logic.Model
{
    /// <summary>
    /// Session-backed account record; the session handle is excluded from JSON so only the plain
    /// fields are serialized.
    /// </summary>
    public class Account
    {
        /// <summary>
        /// 계정 세션 정보
        /// </summary>
        private Cassia.ITerminalServicesSession accountSession;
        /// <summary>
        /// 계정 세션 정보
        /// </summary>     
        [JsonIgnore]
        public Cassia.ITerminalServicesSession AccountSession
        {
            get { return accountSession; }
            set { accountSession = value; }
        }
        /// <summary>
        /// 계정명
        /// </summary>
        private String name;
        /// <summary>
        /// 계정명
        /// </summary>
        public String Name
        {
            get { return name; }
            set
            {
                // Null, empty or whitespace-only names are stored as "unknown", so Name is never
                // null once set, though it stays null on an instance that never had Name assigned.
                if (String.IsNullOrWhiteSpace(value))
                {
                    this.name = "unknown";
                    return;
                }
                this.name = value;
            }
        }
        /// <summary>
        /// 계정 타입
        /// </summary>
        private AccountType type;

        /// <summary>
        /// 계정 타입
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public AccountType Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// 계정 상태
        /// </summary>
        private AccountState state;

        /// <summary>
        /// 계정 상태
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public AccountState State
        {
            get { return state; }
            set { state = value; }
        }
        /// <summary>
        /// 로그인 시간
        /// </summary>
        private long loginTimestamp;
        /// <summary>
        /// 로그인 시간
        /// </summary>
        public long LoginTimestamp
        {
            // Unix time, produced in AccountService from the session login time through
            // DateTimeConverter.DateTimeToUnixTime.
            get { return loginTimestamp; }
            set { loginTimestamp = value; }
        }
        /// <summary>
        /// 소유 프로세스 수
        /// </summary>
        private int processCount;
        /// <summary>
        /// 소유 프로세스 수
        /// </summary>
        public int ProcessCount
        {
            // Count of processes in the session as returned by Cassia, not filtered by owner.
            get { return processCount; }
            set { processCount = value; }
        }
        /// <summary>
        /// 인스턴스 생성
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public static Account newInstance(string name
            , AccountType type, AccountState state)
        {
            // Name goes through the setter, so a blank name becomes "unknown" here too.
            return new Account()
            {
                Name = name,
                Type = type,
                State = state
            };
        }
    }
}
