/*
 * Holds one image for each of twelve icons, picked once for the screen DPI that Utils.DPI reports
 * when the shared instance is built. The private constructor maps the DPI to one of four bands and
 * loads every icon from the ImageResources calls for that band. The setters are private and only
 * the constructor calls them, so the images never change afterwards. Callers reach the images
 * through Instance and the Get methods. Each Get method returns the stored reference, so all
 * callers share the same Image objects.
 */
using System.Drawing;
using TorvoTor.Controls.Utilities;

internal sealed class DpiIconSet
{
    /// <summary>
    /// Built during type initialization, so the DPI is read once, and a later DPI change is not
    /// picked up.
    /// </summary>
    internal static readonly DpiIconSet Instance = new DpiIconSet();

    /// <summary>
    /// Each field is null only until the constructor finishes, since every branch assigns all
    /// twelve.
    /// </summary>
    private System.Drawing.Image _tableIcon;

    private System.Drawing.Image _icon2;

    private System.Drawing.Image _sectionsIcon;

    private System.Drawing.Image _icon4;

    private System.Drawing.Image _compileIcon;

    private System.Drawing.Image _editStyleSheetIcon;

    private System.Drawing.Image _summaryIcon;

    private System.Drawing.Image _startupPageIcon;

    private System.Drawing.Image _icon9;

    private System.Drawing.Image _icon10;

    private System.Drawing.Image _usingPerfectItIcon;

    private System.Drawing.Image _activateIcon;

    private DpiIconSet()
    {
        // Read once into a local, so every comparison below sees the same value.
        int m_DPI = Utils.DPI;
        // Bands: 192 and up gives 0, 144 to 191 gives 1, 120 to 143 gives 2, and anything lower,
        // such as 96, goes to default. Example: 150 fails the 192 test, passes 144, and picks case
        // 1.
        switch ((m_DPI >= 192 ? 0 : ((m_DPI >= 144) ? 1 : ((m_DPI >= 120) ? 2 : 3))))
        {
            case 0:
                SetTableIcon(ImageResources.vt());
                SetIcon2(ImageResources.vx());
                SetSectionsIcon(ImageResources.wt());
                SetIcon4(ImageResources.wy());
                SetCompileIcon(ImageResources.xh());
                SetEditStyleSheetIcon(ImageResources.xm());
                SetSummaryIcon(ImageResources.xr());
                SetStartupPageIcon(ImageResources.yf());
                SetIcon9(ImageResources.yr());
                SetIcon10(ImageResources.zb());
                SetUsingPerfectItIcon(ImageResources.aab());
                SetActivateIcon(ImageResources.zt());
                break;

            // Set for 144 to 191 DPI.
            case 1:
                SetTableIcon(ImageResources.vs());
                SetIcon2(ImageResources.vw());
                SetSectionsIcon(ImageResources.ws());
                SetIcon4(ImageResources.wx());
                SetCompileIcon(ImageResources.xg());
                SetEditStyleSheetIcon(ImageResources.xl());
                SetSummaryIcon(ImageResources.xq());
                SetStartupPageIcon(ImageResources.ye());
                SetIcon9(ImageResources.yp());
                SetIcon10(ImageResources.za());
                SetUsingPerfectItIcon(ImageResources.aaa());
                SetActivateIcon(ImageResources.zr());
                break;

            // Set for 120 to 143 DPI.
            case 2:
                SetTableIcon(ImageResources.vr());
                SetIcon2(ImageResources.vv());
                SetSectionsIcon(ImageResources.wr());
                SetIcon4(ImageResources.ww());
                SetCompileIcon(ImageResources.xf());
                SetEditStyleSheetIcon(ImageResources.xk());
                SetSummaryIcon(ImageResources.xp());
                SetStartupPageIcon(ImageResources.yd());
                SetIcon9(ImageResources.yo());
                SetIcon10(ImageResources.yz());
                SetUsingPerfectItIcon(ImageResources.zz());
                SetActivateIcon(ImageResources.zq());
                break;

            // Any value under 120, including zero or negative, lands here, so some set is always
            // chosen.
            default:
                SetTableIcon(ImageResources.vp());
                SetIcon2(ImageResources.vu());
                SetSectionsIcon(ImageResources.wp());
                SetIcon4(ImageResources.wu());
                SetCompileIcon(ImageResources.xd());
                SetEditStyleSheetIcon(ImageResources.xi());
                SetSummaryIcon(ImageResources.xn());
                SetStartupPageIcon(ImageResources.yc());
                SetIcon9(ImageResources.yl());
                SetIcon10(ImageResources.yx());
                SetUsingPerfectItIcon(ImageResources.zy());
                SetActivateIcon(ImageResources.zp());
                break;
        }
    }

    /// <summary>
    /// Returns the stored reference without copying, so every caller shares one Image.
    /// </summary>
    internal System.Drawing.Image GetTableIcon() => _tableIcon;

    /// <summary>
    /// Called only from the constructor.
    /// </summary>
    private void SetTableIcon(System.Drawing.Image input) => _tableIcon = input;

    internal System.Drawing.Image GetIcon2() => _icon2;

    private void SetIcon2(System.Drawing.Image input) => _icon2 = input;

    internal System.Drawing.Image GetSectionsIcon() => _sectionsIcon;

    private void SetSectionsIcon(System.Drawing.Image input) => _sectionsIcon = input;

    internal System.Drawing.Image GetIcon4() => _icon4;

    private void SetIcon4(System.Drawing.Image input) => _icon4 = input;

    internal System.Drawing.Image GetCompileIcon() => _compileIcon;

    private void SetCompileIcon(System.Drawing.Image input) => _compileIcon = input;

    internal System.Drawing.Image GetEditStyleSheetIcon() => _editStyleSheetIcon;

    private void SetEditStyleSheetIcon(System.Drawing.Image input) => _editStyleSheetIcon = input;

    internal System.Drawing.Image GetSummaryIcon() => _summaryIcon;

    private void SetSummaryIcon(System.Drawing.Image input) => _summaryIcon = input;

    internal System.Drawing.Image GetStartupPageIcon() => _startupPageIcon;

    private void SetStartupPageIcon(System.Drawing.Image input) => _startupPageIcon = input;

    internal System.Drawing.Image GetIcon9() => _icon9;

    private void SetIcon9(System.Drawing.Image input) => _icon9 = input;

    internal System.Drawing.Image GetIcon10() => _icon10;

    private void SetIcon10(System.Drawing.Image input) => _icon10 = input;

    internal System.Drawing.Image GetUsingPerfectItIcon() => _usingPerfectItIcon;

    private void SetUsingPerfectItIcon(System.Drawing.Image input) => _usingPerfectItIcon = input;

    internal System.Drawing.Image GetActivateIcon() => _activateIcon;

    private void SetActivateIcon(System.Drawing.Image input) => _activateIcon = input;
}
