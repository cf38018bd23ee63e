/*
 * Base for the rules tip classes, giving every tip the same width of 500.
 */
namespace DispTipSpace
{
    public abstract class DispTip
    {
        public int get_tip_width()
        {
            return 500;
        }
    }
}
