// Stand-in for the maker's scan counter (Elravo.Libraries.Common.Util, Libraries.Util): the number
// the "$cc" file-name macro writes. The program seeds it with the stored total at start, the
// workflow engine stand-in counts each saved scan, and the program stores the total after a job.
using System.Threading;

namespace Elravo.Libraries.Common.Util
{
    public interface ICcCounterService
    {
        long GetCcCount();

        void SetCcCount(long count);

        /// <summary>Counts one more scan and returns the new number.</summary>
        long Increment();
    }
}

namespace Elravo.Libraries.Util
{
    using Elravo.Libraries.Common.Util;

    public class CcCounterService : ICcCounterService
    {
        private long count;

        public long GetCcCount() => Interlocked.Read(ref count);

        public void SetCcCount(long count) => Interlocked.Exchange(ref this.count, count);

        public long Increment() => Interlocked.Increment(ref count);
    }
}
