// Part of the stand-in of the host's API: how a button shows its text; the values combine.
using System;

namespace Inventor
{
    [Flags]
    public enum ButtonDisplayEnum
    {
        kDisplayTextInLearningMode = 1,
        kShowLabel = 2,
        kShowVerticalText = 4
    }
}
