namespace PriteTec.Agent.Logic.Model
{
    /// <summary>
    /// 네트워크 어뎁터별 사용량
    /// </summary>
    public class NetworkUsage
    {
        /// <summary>
        /// 송신 bytes 크기
        /// </summary>
        private long sentBytes;
        /// <summary>
        /// 송신 bytes 크기
        /// </summary>
        public long SentBytes
        {
            get { return sentBytes; }
            set { sentBytes = value; }
        }
        /// <summary>
        /// 수신 bytes 크기
        /// </summary>
        private long receivedBytes;
        /// <summary>
        /// 수신 bytes 크기
        /// </summary>
        public long ReceivedBytes
        {
            get { return receivedBytes; }
            set { receivedBytes = value; }
        }
        /// <summary>
        /// 인스턴스 생성
        /// </summary>
        /// <param name="sentBytes"></param>
        /// <param name="receivedBytes"></param>
        /// <returns></returns>
        public static NetworkUsage NewInstance(long sentBytes, long receivedBytes)
        {
            // Factory that takes the byte counts in sent-then-received order; swapping the
            // arguments silently swaps the directions.
            return new NetworkUsage()
            {
                SentBytes = sentBytes,
                ReceivedBytes = receivedBytes
            };
        }
    }
}
