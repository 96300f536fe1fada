/*
 * Reads the local machine's terminal-services sessions through Cassia. Each session with a user
 * account becomes an Account, unless its type is local. GetSessions and GetSession open the local
 * server and log any failure, returning an empty list or null in that case. GetAccounts classifies
 * each session by client name and IP, and maps its connection state. GetSessionCount counts those
 * accounts again on every call, and Logoff does nothing when the session lookup fails.
 */
using System;
using System.Collections.Generic;
using Cassia;
using NLog;
using PriteTec.Agent.Logic.Model;
using PriteTec.Common.Utils;

namespace PriteTec.Agent.Logic.Service
{
    /// <summary>
    /// Account 정보
    /// </summary>
    public class AccountService : AbsService
    {
        /// <summary>
        /// 로거
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 인스턴스 생성
        /// </summary>
        /// <returns></returns>
        public static AccountService newInstance()
        {
            return new AccountService();
        }
        /// <summary>
        /// Account 종류 판단
        /// </summary>
        /// <param name="clientName"></param>
        /// <param name="clientIp"></param>
        /// <returns></returns>
        private AccountType GetAccountType(string clientName, string clientIp)
        {
            // Classifies a session by which client fields are present. For example, name "PC01"
            // with an IP gives terminal, the name alone gives vspace, neither gives local, and an
            // IP without a name falls through to unknown.
            AccountType accountType;
            if (String.IsNullOrEmpty(clientName) && String.IsNullOrEmpty(clientIp))
            {
                accountType = AccountType.local;
            }
            else if (!String.IsNullOrEmpty(clientName) && !String.IsNullOrEmpty(clientIp))
            {
                accountType = AccountType.terminal;
            }
            else if (!String.IsNullOrEmpty(clientName) && String.IsNullOrEmpty(clientIp))
            {
                accountType = AccountType.vspace;
            }
            else
            {
                accountType = AccountType.unknown;
            }
            return accountType;
        }
        /// <summary>
        /// Account 상태
        /// </summary>
        /// <param name="connState"></param>
        /// <returns></returns>
        private AccountState GetAccountState(Cassia.ConnectionState connState)
        {
            AccountState accountState;
            // Only Active, Connected and Disconnected have their own values; any other
            // ConnectionState maps to unknown.
            if (connState == ConnectionState.Active)
            {
                accountState = AccountState.active;
            }
            else if (ConnectionState.Connected == connState)
            {
                accountState = AccountState.connected;
            }
            else if (ConnectionState.Disconnected == connState)
            {
                accountState = AccountState.disconnected;
            }
            else
            {
                accountState = AccountState.unknown;
            }
            return accountState;
        }
        /// <summary>
        /// Account 개체
        /// </summary>
        /// <returns></returns>
        public int GetSessionCount()
        {
            // Rebuilds the whole account list just to count it. The count therefore leaves out
            // local sessions, sessions without a user account and sessions that threw while being
            // read.
            return GetAccounts().Count;
        }
        /// <summary>
        /// Account 개체
        /// </summary>
        /// <returns></returns>
        public List<Account> GetAccounts()
        {
            var accounts = new List<Account>();
            foreach (ITerminalServicesSession session in GetSessions())
            {
                // A session that throws while being read is logged and left out; the others are
                // still listed.
                try
                {
                    if (session.UserAccount != null)
                    {
                        var account = new Account();
                        account.AccountSession = session;
                        account.Name = session.UserAccount.Value;

                        // An empty client name is kept as null. GetAccountType treats null and
                        // empty the same, so only presence matters.
                        string clientName = null;
                        if (!String.IsNullOrEmpty(session.ClientName))
                        {
                            clientName = session.ClientName;
                        }

                        string clientIp = null;
                        // ClientIPAddress is checked for null before ToString is called on it. A
                        // missing address leaves clientIp null.
                        if (session.ClientIPAddress != null
                            && !String.IsNullOrEmpty(session.ClientIPAddress.ToString()))
                        {
                            clientIp = session.ClientIPAddress.ToString();
                        }
                        account.Type = GetAccountType(clientName, clientIp);
                        account.State = GetAccountState(session.ConnectionState);
                        // Reading LoginTime.Value throws when the login time is null; the catch
                        // below then skips this session.
                        account.LoginTimestamp = DateTimeConverter
                                .DateTimeToUnixTime(
                                    session.LoginTime.Value);
                        account.ProcessCount = session.GetProcesses().Count;
                        // Local accounts are fully built and then dropped. The returned list holds
                        // only terminal, vspace and unknown accounts.
                        if (AccountType.local != account.Type)
                        {
                            accounts.Add(account);
                        }
                    }
                }
                catch (Exception e)
                {
                    logger.Error(e.StackTrace);
                }
            }
            return accounts;
        }
        /// <summary>
        /// 계정 Session 종료
        /// </summary>
        /// <param name="sessionId"></param>
        public void Logoff(int sessionId)
        {
            // A null session means the lookup failed or found nothing, and the call returns
            // without logging anything further.
            var session = GetSession(sessionId);
            if (null == session)
            {
                return;
            }
            session.Logoff();
        }
        /// <summary>
        /// 계정 세션 얻기
        /// </summary>
        /// <returns></returns>
        private ITerminalServicesSession GetSession(int sessionId)
        {
            try
            {
                // The server is opened inside a using block and disposed when the method returns.
                // Any exception is logged and null is returned.
                using (ITerminalServer server = new TerminalServicesManager()
                        .GetLocalServer())
                {
                    server.Open();
                    return server.GetSession(sessionId);
                }
            }
            catch (System.Exception e)
            {
                logger.Error(e.StackTrace);
            }
            return null;
        }
        /// <summary>
        /// 계정 세션 얻기
        /// </summary>
        /// <returns></returns>
        public System.Collections.Generic.IList<ITerminalServicesSession>
            GetSessions()
        {
            try
            {
                using (ITerminalServer server =
                    new TerminalServicesManager().GetLocalServer())
                {
                    server.Open();
                    return server.GetSessions();
                }
            }
            catch (System.Exception e)
            {
                logger.Error(e.StackTrace);
            }
            // On failure the caller gets an empty list rather than null, so the loop in
            // GetAccounts simply runs zero times.
            return new List<ITerminalServicesSession>();
        }
    }
}
