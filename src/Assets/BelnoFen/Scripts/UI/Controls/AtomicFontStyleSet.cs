/*
 * Serializable binding of a style id to a Unity font and font style.
 */
using System;

using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI.Controls
{
    [Serializable]
    public struct AtomicFontStyleSet
    {
        public Font Font;

        public FontStyle FontStyle;

        public AtomicFontStyleId FontStyleId;
    }
}
