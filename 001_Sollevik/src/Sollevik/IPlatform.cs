/*
 * Init, a Session and string getters, plus permissions: the hasPermission callback takes an array
 * of PermissionRequest, the requestPermission callback a single one.
 */
namespace Sollevik {
    public interface IPlatform {
        void Init();
        Session GetSession();
        string GetGuid();
        string GetLanguage();
        string GetStore();
        string GetAppVersion();
        string GetCountry();
        void hasPermission(Permission[] permissions, System.Action<PermissionRequest[]> onResult);
        void requestPermission(Permission[] permissions, System.Action<PermissionRequest> onResult);
    }
}
