/*
 * Gives the turning sense of a curve, either clockwise or counterclockwise.
 */
namespace FileConverter.Models.LandXML;

enum Rotation
{
    Clockwise,
    CounterClockwise
}
