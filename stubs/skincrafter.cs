// Stand-in for the skincrafter skinning engine, which is not rebuilt: it keeps the skin file's
// path and leaves every window with its own look, so the host runs unskinned.
using System.Windows.Forms;

namespace skincrafter
{
    public class skinFile
    {
        public string path;

        public skinFile(string path)
        {
            this.path = path;
        }
    }

    public class skinner
    {
        public skinner(Form form, skinFile skin)
        {
        }

        public void ExcludeWnd(int handle, bool exclude)
        {
        }
    }
}
