/*
 * Contract supplying tip text plus its width and height.
 */
namespace DispTipSpace
{
    internal interface IDispTip
    {
        int get_tip_width();
        int get_tip_height();
        string get_tip();
    }
}
