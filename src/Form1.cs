/*
 * Declares an empty Windows Forms window with no controls or behavior.
 */
using System.Windows.Forms;

namespace IfcRooms
{
    public class Form1 : Form
    {
    }
}
