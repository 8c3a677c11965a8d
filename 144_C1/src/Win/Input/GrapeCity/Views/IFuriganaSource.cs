/*
 * Names the text and target control a furigana source reads from, with calls to initiate, start
 * and end editing with an Ime device, and to swap that device. Raises TextSourceChanged and is
 * disposable.
 */
namespace C1.Win.Input.GrapeCity.Views
{
    using System;
    using C1.Win.Input.GrapeCity.Framework.Input;
    using System.Windows.Forms;

    internal interface IFuriganaSource : IDisposable
    {
        void EndEditing();
        void Initiate();
        void StartEditing( Ime imeDevice );
        void UpdateImeDevice( Ime imeDevice );

        string TextSource { get; }

        event EventHandler<TextSourceChangedEventArgs> TextSourceChanged;

        Control Target { get; }
        FuriganaSegments PreferredFuriganaSegments { get; }
    }
}
