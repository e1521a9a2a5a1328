/*
 * Derives a panel whose empty background override skips erasing, so painting must cover the whole
 * panel.
 */
namespace Lines
{
    using System.Windows.Forms;

    internal class MyPanel : Panel
    {
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
