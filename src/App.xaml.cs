using System.Windows;

namespace velvibex
{
    public partial class App : Application
    {
    }
}
