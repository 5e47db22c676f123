/*
 * Lists the three kinds of geometry element a DA40 axis section can be.
 */
namespace FileConverter.Models.DA40;

enum DA40SectionType
{
    Line,
    Arc,
    Clothoide,
}
