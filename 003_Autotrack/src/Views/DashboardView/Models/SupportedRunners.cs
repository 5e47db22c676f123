/*
 * The runner kinds the dashboard offers: path, manual and mouse.
 */
namespace Autotrack.Views.DashboardView.Models;

public enum SupportedRunners
{
    Path,
    Manual,
    Mouse
}
