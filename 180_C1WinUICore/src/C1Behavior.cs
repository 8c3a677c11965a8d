using System.Diagnostics.CodeAnalysis;
using Microsoft.UI.Xaml;
using Microsoft.Xaml.Interactivity;

namespace C1.WinUI.Core
{
    /// <summary>
    /// 実行動作を定義します。
    /// </summary>
    public abstract class C1Behavior<T> : Behavior<T> where T : FrameworkElement
    {
        /// <summary>
        /// 動作が関連付けられたときに呼び出されます。
        /// </summary>
        protected override void OnAttached()
        {
            // Forwards to the typed hook so subclasses receive the element as T.
            OnAttachedTo(this.AssociatedObject);
        }

        /// <summary>
        /// 動作が切り離されたときに呼び出されます。
        /// </summary>
        protected override void OnDetaching()
        {
            OnDetachingFrom(this.AssociatedObject);
        }

        /// <summary>
        /// アタッチした時の処理を行います
        /// </summary>
        /// <param name="view">アタッチ先の T</param>
        protected virtual void OnAttachedTo(T view)
        {
        }

        /// <summary>
        /// デタッチした時の処理を行います
        /// </summary>
        /// <param name="view">デタッチ先の T</param>
        protected virtual void OnDetachingFrom(T view)
        {
        }
    }
}
