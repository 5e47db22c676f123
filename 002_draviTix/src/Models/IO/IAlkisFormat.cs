/*
 * Root and member element names of a format, plus a test of whether an element name belongs to it.
 */
namespace _draviTix.Models.IO
{
    interface IAlkisFormat
    {
        string RootName { get; }
        string MemberName { get; }
        bool IsMyMember(string elementName);
    }
}
