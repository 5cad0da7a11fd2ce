using System.Drawing;
using TorvoTor.Controls.Utilities;

/// <summary>
/// Singleton that picks one of four resource images for each of twelve icons, once, from the screen
/// DPI read when the class is first used. A DPI change later in the session does not reload the
/// icons.
/// </summary>
internal sealed class DpiIconSet
{
    internal static readonly DpiIconSet Instance = new DpiIconSet();

    private System.Drawing.Image _icon1;

    private System.Drawing.Image _icon2;

    private System.Drawing.Image _icon3;

    private System.Drawing.Image _icon4;

    private System.Drawing.Image _icon5;

    private System.Drawing.Image _icon6;

    private System.Drawing.Image _icon7;

    private System.Drawing.Image _icon8;

    private System.Drawing.Image _icon9;

    private System.Drawing.Image _icon10;

    private System.Drawing.Image _icon11;

    private System.Drawing.Image _icon12;

    private DpiIconSet()
    {
        int m_DPI = Utils.DPI;
        // Buckets: 192 and up is case 0, 144-191 is case 1, 120-143 is case 2, and anything below
        // 120 (including 96) falls to default. For example, a DPI of 150 selects case 1.
        // Thresholds must stay in descending order or a higher DPI would match a lower bucket.
        switch ((m_DPI >= 192 ? 0 : ((m_DPI >= 144) ? 1 : ((m_DPI >= 120) ? 2 : 3))))
        {
            // Each case must set all twelve icons; a getter whose setter is skipped in one branch
            // returns null at that DPI only.
            case 0:
                SetIcon1(ImageResources.vt());
                SetIcon2(ImageResources.vx());
                SetIcon3(ImageResources.wt());
                SetIcon4(ImageResources.wy());
                SetIcon5(ImageResources.xh());
                SetIcon6(ImageResources.xm());
                SetIcon7(ImageResources.xr());
                SetIcon8(ImageResources.yf());
                SetIcon9(ImageResources.yr());
                SetIcon10(ImageResources.zb());
                SetIcon11(ImageResources.aab());
                SetIcon12(ImageResources.zt());
                break;

            case 1:
                SetIcon1(ImageResources.vs());
                SetIcon2(ImageResources.vw());
                SetIcon3(ImageResources.ws());
                SetIcon4(ImageResources.wx());
                SetIcon5(ImageResources.xg());
                SetIcon6(ImageResources.xl());
                SetIcon7(ImageResources.xq());
                SetIcon8(ImageResources.ye());
                SetIcon9(ImageResources.yp());
                SetIcon10(ImageResources.za());
                SetIcon11(ImageResources.aaa());
                SetIcon12(ImageResources.zr());
                break;

            case 2:
                SetIcon1(ImageResources.vr());
                SetIcon2(ImageResources.vv());
                SetIcon3(ImageResources.wr());
                SetIcon4(ImageResources.ww());
                SetIcon5(ImageResources.xf());
                SetIcon6(ImageResources.xk());
                SetIcon7(ImageResources.xp());
                SetIcon8(ImageResources.yd());
                SetIcon9(ImageResources.yo());
                SetIcon10(ImageResources.yz());
                SetIcon11(ImageResources.zz());
                SetIcon12(ImageResources.zq());
                break;

            default:
                SetIcon1(ImageResources.vp());
                SetIcon2(ImageResources.vu());
                SetIcon3(ImageResources.wp());
                SetIcon4(ImageResources.wu());
                SetIcon5(ImageResources.xd());
                SetIcon6(ImageResources.xi());
                SetIcon7(ImageResources.xn());
                SetIcon8(ImageResources.yc());
                SetIcon9(ImageResources.yl());
                SetIcon10(ImageResources.yx());
                SetIcon11(ImageResources.zy());
                SetIcon12(ImageResources.zp());
                break;
        }
    }

    /// <summary>
    /// Returns the shared instance's image, not a copy, so callers that dispose it affect every
    /// later caller.
    /// </summary>
    internal System.Drawing.Image GetIcon1() => _icon1;

    private void SetIcon1(System.Drawing.Image input) => _icon1 = input;

    internal System.Drawing.Image GetIcon2() => _icon2;

    private void SetIcon2(System.Drawing.Image input) => _icon2 = input;

    internal System.Drawing.Image GetIcon3() => _icon3;

    private void SetIcon3(System.Drawing.Image input) => _icon3 = input;

    internal System.Drawing.Image GetIcon4() => _icon4;

    private void SetIcon4(System.Drawing.Image input) => _icon4 = input;

    internal System.Drawing.Image GetIcon5() => _icon5;

    private void SetIcon5(System.Drawing.Image input) => _icon5 = input;

    internal System.Drawing.Image GetIcon6() => _icon6;

    private void SetIcon6(System.Drawing.Image input) => _icon6 = input;

    internal System.Drawing.Image GetIcon7() => _icon7;

    private void SetIcon7(System.Drawing.Image input) => _icon7 = input;

    internal System.Drawing.Image GetIcon8() => _icon8;

    private void SetIcon8(System.Drawing.Image input) => _icon8 = input;

    internal System.Drawing.Image GetIcon9() => _icon9;

    private void SetIcon9(System.Drawing.Image input) => _icon9 = input;

    internal System.Drawing.Image GetIcon10() => _icon10;

    private void SetIcon10(System.Drawing.Image input) => _icon10 = input;

    internal System.Drawing.Image GetIcon11() => _icon11;

    private void SetIcon11(System.Drawing.Image input) => _icon11 = input;

    internal System.Drawing.Image GetIcon12() => _icon12;

    private void SetIcon12(System.Drawing.Image input) => _icon12 = input;
}
