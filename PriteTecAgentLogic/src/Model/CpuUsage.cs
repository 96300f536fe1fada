using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using PriteTec.Common.Utils;

namespace PriteTec.Agent.Logic.Model
{
    /// <summary>
    /// cpu 사용량 관리 클래스
    /// </summary>
    public class CpuUsage
    {      
        /// <summary>
        /// CPU 합계
        /// 예 : CPU 3개일 경우, 0.12 + 0.21 + 0.32
        /// </summary>
        private decimal totalUsage;
        /// <summary>
        /// CPU 합계
        /// 예 : CPU 3개일 경우, 0.12 + 0.21 + 0.32
        /// </summary>
        public decimal TotalUsage
        {
            // Sum over processors, so the value can exceed a single-processor maximum; for example
            // three processors at 0.12, 0.21 and 0.32 give 0.65.
            get { return totalUsage; }
            set { totalUsage = value; }
        }


    }
}
