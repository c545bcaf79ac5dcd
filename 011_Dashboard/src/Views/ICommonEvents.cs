using Dashboard.Models;

namespace Dashboard.Views
{
    public delegate void NextScreenEventHandler(NavigationArgs args);

    public delegate void BackScreenEventHandler(NavigationPages sourcePage);

    /// <summary>
    /// A screen that MainWindow moves on from: NextScreen goes to the page its arguments name,
    /// BackScreen returns from the given page.
    /// </summary>
    public interface ICommonEvents
    {
        event NextScreenEventHandler NextScreen;

        event BackScreenEventHandler BackScreen;
    }
}
