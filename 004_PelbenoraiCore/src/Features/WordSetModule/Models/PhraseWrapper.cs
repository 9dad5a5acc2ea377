/*
 * Wraps a single phrase string so it can be bound and edited as an observable Text property, and
 * converts implicitly to and from plain strings. Equality and hashing both ignore case. This lets
 * PhraseList's Contains and Remove find a phrase by its text, whichever wrapper instance holds it.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Pelbenor.ai.Core.Features.WordSetModule.Models
{
    /// <summary>
    /// 短語包裝類 - 用於MVVMTK的數據綁定
    /// </summary>
    public partial class PhraseWrapper : ObservableObject
    {
        [ObservableProperty]
        private string _text = string.Empty;

        /// <summary>
        /// 無參數構造函數（MVVMTK需要）
        /// </summary>
        public PhraseWrapper() { }

        /// <summary>
        /// 帶文本的構造函數
        /// </summary>
        public PhraseWrapper(string text)
        {
            // Only this constructor trims. Assigning Text through the generated property stores
            // the value unchanged, and a null argument becomes an empty string.
            Text = text?.Trim() ?? string.Empty;
        }

        /// <summary>
        /// 從字符串隱式轉換
        /// </summary>
        public static implicit operator PhraseWrapper(string text)
        {
            return new PhraseWrapper(text);
        }

        /// <summary>
        /// 隱式轉換為字符串
        /// </summary>
        public static implicit operator string(PhraseWrapper wrapper)
        {
            return wrapper?.Text ?? string.Empty;
        }

        public override string ToString()
        {
            return Text;
        }

        public override bool Equals(object? obj)
        {
            return obj switch
            {
                PhraseWrapper wrapper => string.Equals(Text, wrapper.Text, StringComparison.OrdinalIgnoreCase),
                string str => string.Equals(Text, str, StringComparison.OrdinalIgnoreCase),
                _ => false
            };
        }

        public override int GetHashCode()
        {
            return Text?.GetHashCode(StringComparison.OrdinalIgnoreCase) ?? 0;
        }
    }
}
