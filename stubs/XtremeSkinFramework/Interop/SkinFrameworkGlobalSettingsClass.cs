// Stands in for the Codejock skin framework's global settings COM class (Windows-only ActiveX): holds the license text.
namespace XtremeSkinFramework
{
    public class SkinFrameworkGlobalSettingsClass
    {
        public string License { get; set; }
    }
}
