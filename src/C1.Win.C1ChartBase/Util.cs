/*
 * Declares internal enumerations for operating modes, scale kinds and theme parts.
 */
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.C1ChartBase
{
    internal enum OpMode
    {
Option1,
Option2,
Option3,
Option4,
Option5
    }

    internal enum ScaleKind
    {
Linear,
Logarithmic,
DateScale,
PercentScale,
CustomScale
    }
}

namespace C1.Win.XpThemes
{
    internal enum ThemePart
    {
/// <summary>
/// Numbering starts at 1, so the default value 0 of this enum matches no named member.
/// </summary>
Variant1 = 1,
Variant2,
Variant3,
Variant4,
Variant5
    }
}
