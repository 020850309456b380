/*
 * Reports a fixed edition: IsExpressEdition always returns true, and the professional and
 * enterprise checks always return false.
 */
using Aga.Controls.Tree;
namespace CrashTest.Net
{
    internal class Edition
    {
        private enum EditionEnum {Express, Professional, Enterprise, Internal };
        private const EditionEnum edition = EditionEnum.Express;
        public static bool IsExpressEdition { get { return true; } }
        public static bool IsProfessionalEdition { get { return false; } }
        public static bool IsEnterpriseEdition { get { return false; } }
    }
}
