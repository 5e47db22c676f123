/*
 * Identifies the standard a builder follows, with NotStandard for none.
 */
namespace Autotrack.Models.Standards;

public enum StandardVersion
{
    NotStandard, Standard2001, Standard2020
}
