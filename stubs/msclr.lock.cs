// Stand-in for msclr::lock of C++/CLI: holds the object's monitor lock until Dispose.
using System.Threading;

namespace msclr
{
    internal sealed class @lock : System.IDisposable
    {
        readonly object m_object;

        public @lock(object _Object)
        {
            Monitor.Enter(_Object);
            m_object = _Object;
        }

        public void Dispose()
        {
            Monitor.Exit(m_object);
        }
    }
}
