/*
 * Declares a class with no fields or behavior beyond a parameterless constructor.
 */
namespace Lines4PPC
{
    using Lines;
    using System.Windows.Forms;

    internal class LinesCore
    {

        public LinesCore()
        {
        }
    }
}
