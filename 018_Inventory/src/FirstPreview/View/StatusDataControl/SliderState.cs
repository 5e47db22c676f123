/*
 * Two slider states, OPEN (0) and CLOSE (1), with OPEN as the default value.
 */
namespace FirstPreview.View.StatusDataControl;

public enum SliderState
{
    OPEN,
    CLOSE
}
