/*
 * Numbers the four quadrants from 1 to 4 for clothoid calculations.
 */
namespace FileConverter.Clothoide;

enum Quadrant
{
    Q1 = 1,
    Q2 = 2,
    Q3 = 3,
    Q4 = 4,
}
