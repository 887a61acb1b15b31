// Stand-in for an update's installer: writes the arguments it was started with to a .args file beside itself, and exits.

using System.IO;
using System.Reflection;

static class Program
{
    static void Main(string[] args)
    {
        File.WriteAllLines(Path.ChangeExtension(Assembly.GetExecutingAssembly().Location, "args"), args);
    }
}
