using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace com.dormetro.windows.license.utils
{
    /// <summary>
    /// 可原子抽換內層 handler 的 handler。
    ///
    /// <para>包裝層僅於 <see cref="SendAsync(HttpRequestMessage, CancellationToken)"/> 當下做一次
    /// <see cref="Volatile.Read"/> 取得目前的 inner invoker，因此 <see cref="Swap"/> 到新 inner 後，
    /// 所有新請求都會使用新的 handler 鏈。</para>
    /// </summary>
    internal sealed class SwappableHttpMessageHandler : HttpMessageHandler
    {
        private HttpMessageInvoker _invoker;

        public SwappableHttpMessageHandler(HttpMessageHandler inner)
        {
            if (inner == null) throw new ArgumentNullException(nameof(inner));
            // disposeHandler: true → 包裝層 Dispose 時連同「當下的 inner」一起釋放，避免 caller 漏 dispose。
            this._invoker = new HttpMessageInvoker(inner, disposeHandler: true);
        }

        /// <summary>
        /// 把 inner 換成新的 handler（原子替換）。
        /// 已發出、仍在飛行中的請求會繼續使用舊 invoker，不會中斷或噴錯。
        /// </summary>
        public void Swap(HttpMessageHandler inner)
        {
            if (inner == null) throw new ArgumentNullException(nameof(inner));
            // Volatile.Write publishes the new invoker to threads reading it in SendAsync. A
            // request that already holds the old invoker keeps using it.
            Volatile.Write(ref this._invoker, new HttpMessageInvoker(inner, disposeHandler: true));
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Read once into a local so the whole request goes through a single invoker, even if
            // Swap runs concurrently.
            HttpMessageInvoker current = Volatile.Read(ref this._invoker);
            return current.SendAsync(request, cancellationToken);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Volatile.Read(ref this._invoker).Dispose(); // 會一併 Dispose 目前的 inner
            }
            base.Dispose(disposing);
        }
    }
}
