/*
 * Declares an empty class whose constructor performs no work.
 */
using System.Windows.Forms;
using SolteBex.TcpIp;

namespace SolteBex.Main
{
    public class MainUIControler
    {
        public MainUIControler()
        {

        }
    }
}
