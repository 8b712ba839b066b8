/*
 * Declares the service contracts that clients reach through IServiceFactory.GetService<T>, with
 * one interface for each area: admin, users, app profiles, community, SNS, web views, friends and
 * RMS channels. All calls except the web view, Close and factory methods return void and report
 * back through an onSuccess delegate carrying a model or ModelList, or through onError carrying an
 * Error. Two enums give the status codes used with those errors and the remote notification kinds.
 */
namespace Sollevik {
    public interface IServiceFactory {
        T GetService<T>();
    }

    public interface IAdminService {
        void DeleteUser(System.Action onSuccess, System.Action<Error> onError);
    }

    public interface IUserService {
        void Get(string guid, System.Action<User> onSuccess, System.Action<Error> onError);
        void GetList(string[] guids, System.Action<ModelList<User>> onSuccess, System.Action<Error> onError);
    }

    public interface IAppProfilesService {
        void Get(string guid, string appId, System.Action<AppProfile> onSuccess, System.Action<Error> onError);
        void GetList(string[] guids, string appId, System.Action<ModelList<AppProfile>> onSuccess, System.Action<Error> onError);
        /// <summary>
        /// Takes every profile field as a string along with a list of AppProfileModel.Param
        /// entries, and passes the updated AppProfile to onSuccess.
        /// </summary>
        void Update(
            string level,
            string nickname,
            string url,
            string avatarUrl,
            string birthday,
            System.Collections.Generic.List<Sollevik.AppProfileModel.Param> paramList,
            System.Action<AppProfile> onSuccess,
            System.Action<Error> onError);
    }

    public interface ICommunityService {
        void Open(System.Action<Model> onSuccess, System.Action<Error> onError);
        void Close();
    }

    public interface ISnsService {
        void ConnectedProviders(System.Action<ModelList<UserSNS>> onSuccess, System.Action<Error> onError);
        void ConnectToFacebook(System.Action<Model> onSuccess, System.Action<Error> onError);
        void ConnectToTwitter(System.Action<Model> onSuccess, System.Action<Error> onError);
        /// <summary>
        /// Disconnect calls report success with a Delete model rather than with the generic Model
        /// that connects and posts use.
        /// </summary>
        void DisconnectFacebook(System.Action<Delete> onSuccess, System.Action<Error> onError);
        void DisconnectTwitter(System.Action<Delete> onSuccess, System.Action<Error> onError);
        void GetFacebookInfo(System.Action<UserSNS> onSuccess, System.Action<Error> onError);
        void GetTwitterInfo(System.Action<UserSNS> onSuccess, System.Action<Error> onError);
        void PostToFacebook(string message, System.Action<Model> onSuccess, System.Action<Error> onError);
        void PostToTwitter(string message, System.Action<Model> onSuccess, System.Action<Error> onError);
        /// <summary>
        /// Overloads of the string posts that take a prebuilt post object instead of only message
        /// text.
        /// </summary>
        void PostToFacebook(PostFacebook post, System.Action<Model> onSuccess, System.Action<Error> onError);
        void PostToTwitter(PostTwitter post, System.Action<Model> onSuccess, System.Action<Error> onError);
    }

    public interface IWebViewService {
        void Open(string id, string url);
        void Close(string id);
    }

    public interface IFriendService {
        void Add(string friendId, System.Action<Friend> onSuccess, System.Action<Error> onError);
        void Get(string friendId, System.Action<Friend> onSuccess, System.Action<Error> onError);
        void Remove(string friendId, System.Action<Delete> onSuccess, System.Action<Error> onError);
        /// <summary>
        /// Lists the friends of the given guid, with the limit, offset and filter arguments passed
        /// alongside.
        /// </summary>
        void GetList(string guid, int limit, int offset, string filter, System.Action<ModelList<Friend>> onSuccess, System.Action<Error> onError);
    }

    public interface IRmsService {
        void JoinTo(string channel, System.Action<RmsResult> onSuccess, System.Action<Error> onError);
        void LeaveFrom(string channel, System.Action<RmsResult> onSuccess, System.Action<Error> onError);
        /// <summary>
        /// Besides the onSuccess and onError pair, which take an RmsResult or Error, it takes a
        /// separate callback delegate that receives a Hashtable.
        /// </summary>
        void RegisterEvent(
            string channel,
            string eventName,
            System.Action<RmsResult> onSuccess,
            System.Action<Error> onError,
            System.Action<System.Collections.Hashtable> callback);
    }

    /// <summary>
    /// Values below 1000 match HTTP status codes; those from 10000 upward cover failures that are
    /// not HTTP responses.
    /// </summary>
    public enum HttpStatusCode {
        Ok = 200,
        BadRequest = 400,
        Unauthorized = 401,
        Forbidden = 403,
        NotFound = 404,
        InternalServerError = 500,
        Unknown = 10000,
        ConnectionFailed = 10001,
        ParserFailed = 10002,
        ApplicationError = 10003,
    }

    /// <summary>
    /// Bit flags: each member is a distinct power of two, so they combine with bitwise OR, e.g.
    /// Alert | Sound = 5, while None is 0.
    /// </summary>
    public enum RemoteNotificationTypes {
        None = 0,
        Alert = 1 << 0,
        Badge = 1 << 1,
        Sound = 1 << 2,
    }
}
