/*
 * Exposes each operation of a remote ICreatorService endpoint in three forms: a blocking method
 * that forwards to base.Channel, a Begin/End pair that forwards the IAsyncResult pattern to the
 * channel, and an XxxAsync method whose outcome arrives through an XxxCompleted event. In the
 * event form, XxxAsync packs its arguments into an object array and passes three cached delegates
 * to ClientBase.InvokeAsync. The OnBegin delegate unpacks the array and calls Begin. The OnEnd
 * delegate calls End and repacks the outputs into a Results array. The OnCompleted callback wraps
 * that array in typed event arguments and raises the event. The delegate fields are filled lazily
 * per instance.
 */
namespace CylaDor.ExperienceServices.CreatorServices {
    
    
    /// <summary>
    /// Proxy that implements ICreatorService by handing every call to the channel ClientBase
    /// creates from its binding and address. DebuggerStepThrough makes the debugger step over these
    /// members, so breakpoints for a failing call belong in the caller or in the Completed handler.
    /// One instance owns one channel, and the usual ClientBase lifetime rules apply: close or abort
    /// the client when done. A client whose channel has faulted cannot carry further calls, so
    /// create a new instance instead.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class CreatorServiceClient : System.ServiceModel.ClientBase<CylaDor.ExperienceServices.CreatorServices.ICreatorService>, CylaDor.ExperienceServices.CreatorServices.ICreatorService {
        
        /// <summary>
        /// Begin-side adapter for ValidateUserAsync. It is created on the first ValidateUserAsync
        /// call and kept for every later call on this instance, so repeated calls do not allocate a
        /// new delegate. InvokeAsync calls it with the object array that ValidateUserAsync builds.
        /// </summary>
        private BeginOperationDelegate onBeginValidateUserDelegate;
        
        /// <summary>
        /// End-side adapter that turns the UserData from EndValidateUser into the one-element
        /// Results array that the completion callback later receives.
        /// </summary>
        private EndOperationDelegate onEndValidateUserDelegate;
        
        /// <summary>
        /// Completion callback that InvokeAsync posts through the synchronization context current
        /// when ValidateUserAsync was called. In a UI application, this means ValidateUserCompleted
        /// is raised on the calling UI thread, not on an I/O thread.
        /// </summary>
        private System.Threading.SendOrPostCallback onValidateUserCompletedDelegate;
        
        /// <summary>
        /// ValidateCreatorUser uses the same three-field pattern. Its End adapter also has to carry
        /// two out values next to the return value.
        /// </summary>
        private BeginOperationDelegate onBeginValidateCreatorUserDelegate;
        
        private EndOperationDelegate onEndValidateCreatorUserDelegate;
        
        private System.Threading.SendOrPostCallback onValidateCreatorUserCompletedDelegate;
        
        private BeginOperationDelegate onBeginValidateUserSocialNetworkDelegate;
        
        private EndOperationDelegate onEndValidateUserSocialNetworkDelegate;
        
        private System.Threading.SendOrPostCallback onValidateUserSocialNetworkCompletedDelegate;
        
        private BeginOperationDelegate onBeginRetrieveUserProfileDelegate;
        
        private EndOperationDelegate onEndRetrieveUserProfileDelegate;
        
        private System.Threading.SendOrPostCallback onRetrieveUserProfileCompletedDelegate;
        
        private BeginOperationDelegate onBeginHasColiseumStartMeetingLicenseDelegate;
        
        private EndOperationDelegate onEndHasColiseumStartMeetingLicenseDelegate;
        
        private System.Threading.SendOrPostCallback onHasColiseumStartMeetingLicenseCompletedDelegate;
        
        /// <summary>
        /// ActivateProductKey has no return value, so the adapter stored here returns null Results.
        /// Its completion callback builds plain AsyncCompletedEventArgs.
        /// </summary>
        private BeginOperationDelegate onBeginActivateProductKeyDelegate;
        
        private EndOperationDelegate onEndActivateProductKeyDelegate;
        
        private System.Threading.SendOrPostCallback onActivateProductKeyCompletedDelegate;
        
        private BeginOperationDelegate onBeginCanLoadContentDelegate;
        
        private EndOperationDelegate onEndCanLoadContentDelegate;
        
        private System.Threading.SendOrPostCallback onCanLoadContentCompletedDelegate;
        
        private BeginOperationDelegate onBeginIsContentOwnerDelegate;
        
        private EndOperationDelegate onEndIsContentOwnerDelegate;
        
        private System.Threading.SendOrPostCallback onIsContentOwnerCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetMyEopContentDelegate;
        
        private EndOperationDelegate onEndGetMyEopContentDelegate;
        
        private System.Threading.SendOrPostCallback onGetMyEopContentCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetContentDelegate;
        
        private EndOperationDelegate onEndGetContentDelegate;
        
        private System.Threading.SendOrPostCallback onGetContentCompletedDelegate;
        
        /// <summary>
        /// GetCategoryList takes no arguments. The Begin adapter kept here ignores its inValues
        /// array, which GetCategoryListAsync passes as null.
        /// </summary>
        private BeginOperationDelegate onBeginGetCategoryListDelegate;
        
        private EndOperationDelegate onEndGetCategoryListDelegate;
        
        private System.Threading.SendOrPostCallback onGetCategoryListCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetMusicListByEONDelegate;
        
        private EndOperationDelegate onEndGetMusicListByEONDelegate;
        
        private System.Threading.SendOrPostCallback onGetMusicListByEONCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetVideoListByUserDelegate;
        
        private EndOperationDelegate onEndGetVideoListByUserDelegate;
        
        private System.Threading.SendOrPostCallback onGetVideoListByUserCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetPowerpointListByUserDelegate;
        
        private EndOperationDelegate onEndGetPowerpointListByUserDelegate;
        
        private System.Threading.SendOrPostCallback onGetPowerpointListByUserCompletedDelegate;
        
        /// <summary>
        /// IncreaseDownloadCount has no return value, like ActivateProductKey, so its End adapter
        /// yields null and its event carries only error, cancellation and user state.
        /// </summary>
        private BeginOperationDelegate onBeginIncreaseDownloadCountDelegate;
        
        private EndOperationDelegate onEndIncreaseDownloadCountDelegate;
        
        private System.Threading.SendOrPostCallback onIncreaseDownloadCountCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetUserContentDelegate;
        
        private EndOperationDelegate onEndGetUserContentDelegate;
        
        private System.Threading.SendOrPostCallback onGetUserContentCompletedDelegate;
        
        /// <summary>
        /// UpdateContentVideoURL follows the same no-result pattern as IncreaseDownloadCount and
        /// ActivateProductKey.
        /// </summary>
        private BeginOperationDelegate onBeginUpdateContentVideoURLDelegate;
        
        private EndOperationDelegate onEndUpdateContentVideoURLDelegate;
        
        private System.Threading.SendOrPostCallback onUpdateContentVideoURLCompletedDelegate;
        
        private BeginOperationDelegate onBeginRetrieveSceneShareURLDelegate;
        
        private EndOperationDelegate onEndRetrieveSceneShareURLDelegate;
        
        private System.Threading.SendOrPostCallback onRetrieveSceneShareURLCompletedDelegate;
        
        private BeginOperationDelegate onBeginSendUserActivationEmailDelegate;
        
        private EndOperationDelegate onEndSendUserActivationEmailDelegate;
        
        private System.Threading.SendOrPostCallback onSendUserActivationEmailCompletedDelegate;
        
        private BeginOperationDelegate onBeginSignLicenseMessageDelegate;
        
        private EndOperationDelegate onEndSignLicenseMessageDelegate;
        
        private System.Threading.SendOrPostCallback onSignLicenseMessageCompletedDelegate;
        
        /// <summary>
        /// Sends to the creator service under Configurations.ServicesBaseAddress.
        /// </summary>
        public CreatorServiceClient() : 
                base(CylaDor.ExperienceServices.Configurations.ServiceBinding(false), CylaDor.ExperienceServices.Configurations.ServiceAddress("CreatorService.svc")) {
        }
        
        /// <summary>
        /// Uses a binding and endpoint address supplied by the caller instead of the ones taken
        /// from Configurations, for example to reach another host or to use different timeouts.
        /// Both values go unchanged to ClientBase, which builds the channel from them.
        /// </summary>
        public CreatorServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <summary>
        /// Raised once per ValidateUserAsync call, after the reply arrives or the call fails.
        /// Handlers should check e.Error and e.Cancelled before using the result, because a failed
        /// call carries an exception instead of a UserData.
        /// </summary>
        public event System.EventHandler<ValidateUserCompletedEventArgs> ValidateUserCompleted;
        
        public event System.EventHandler<ValidateCreatorUserCompletedEventArgs> ValidateCreatorUserCompleted;
        
        public event System.EventHandler<ValidateUserSocialNetworkCompletedEventArgs> ValidateUserSocialNetworkCompleted;
        
        public event System.EventHandler<RetrieveUserProfileCompletedEventArgs> RetrieveUserProfileCompleted;
        
        public event System.EventHandler<HasColiseumStartMeetingLicenseCompletedEventArgs> HasColiseumStartMeetingLicenseCompleted;
        
        /// <summary>
        /// Typed as the base AsyncCompletedEventArgs because ActivateProductKey returns nothing. A
        /// handler learns that the call succeeded only because e.Error is null.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ActivateProductKeyCompleted;
        
        public event System.EventHandler<CanLoadContentCompletedEventArgs> CanLoadContentCompleted;
        
        public event System.EventHandler<IsContentOwnerCompletedEventArgs> IsContentOwnerCompleted;
        
        public event System.EventHandler<GetMyEopContentCompletedEventArgs> GetMyEopContentCompleted;
        
        public event System.EventHandler<GetContentCompletedEventArgs> GetContentCompleted;
        
        public event System.EventHandler<GetCategoryListCompletedEventArgs> GetCategoryListCompleted;
        
        public event System.EventHandler<GetMusicListByEONCompletedEventArgs> GetMusicListByEONCompleted;
        
        public event System.EventHandler<GetVideoListByUserCompletedEventArgs> GetVideoListByUserCompleted;
        
        public event System.EventHandler<GetPowerpointListByUserCompletedEventArgs> GetPowerpointListByUserCompleted;
        
        /// <summary>
        /// Like ActivateProductKeyCompleted, this reports only completion, error, cancellation and
        /// user state, since IncreaseDownloadCount has no result.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> IncreaseDownloadCountCompleted;
        
        public event System.EventHandler<GetUserContentCompletedEventArgs> GetUserContentCompleted;
        
        /// <summary>
        /// This is the third event without a typed result. It fires when UpdateContentVideoURL
        /// finishes or fails.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateContentVideoURLCompleted;
        
        /// <summary>
        /// Carries the string that the service returned for RetrieveSceneShareURL, wrapped in its
        /// own event args type.
        /// </summary>
        public event System.EventHandler<RetrieveSceneShareURLCompletedEventArgs> RetrieveSceneShareURLCompleted;
        
        public event System.EventHandler<SendUserActivationEmailCompletedEventArgs> SendUserActivationEmailCompleted;
        
        /// <summary>
        /// Carries the string reply of SignLicenseMessage. Like every Completed event here, it is
        /// raised only when a handler is attached at completion time.
        /// </summary>
        public event System.EventHandler<SignLicenseMessageCompletedEventArgs> SignLicenseMessageCompleted;
        
        /// <summary>
        /// Blocking call: waits on the channel until the reply arrives and returns the UserData the
        /// service sent. Any communication exception or service fault thrown by the channel reaches
        /// the caller unchanged.
        /// </summary>
        public UserData ValidateUser(string userEmail, string password, DravaLio userloginInfo) {
            return base.Channel.ValidateUser(userEmail, password, userloginInfo);
        }
        
        /// <summary>
        /// Starts the call and returns at once. The returned IAsyncResult must later go to
        /// EndValidateUser, either inside the callback or after waiting on it, to obtain the
        /// UserData or the exception. EditorBrowsable Advanced hides this method from IntelliSense
        /// under default settings.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginValidateUser(string userEmail, string password, DravaLio userloginInfo, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginValidateUser(userEmail, password, userloginInfo, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public UserData EndValidateUser(System.IAsyncResult result) {
            return base.Channel.EndValidateUser(result);
        }
        
        /// <summary>
        /// Unpacks the array from ValidateUserAsync by position: index 0 is the email, 1 the
        /// password and 2 the DravaLio value. Because email and password are both strings,
        /// reordering that array without changing these indexes would not throw. It would silently
        /// send the password as the email.
        /// </summary>
        private System.IAsyncResult OnBeginValidateUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string userEmail = ((string)(inValues[0]));
            string password = ((string)(inValues[1]));
            DravaLio userloginInfo = ((DravaLio)(inValues[2]));
            return this.BeginValidateUser(userEmail, password, userloginInfo, callback, asyncState);
        }
        
        /// <summary>
        /// Runs inside the completion handling of InvokeAsync. If EndValidateUser throws here,
        /// InvokeAsync captures the exception and delivers it as e.Error instead of letting it
        /// escape. On success, the UserData sits at index 0 of Results.
        /// </summary>
        private object[] OnEndValidateUser(System.IAsyncResult result) {
            UserData retVal = this.EndValidateUser(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Does nothing when no handler is subscribed, so the reply of a call made without a
        /// handler is discarded. The state is the InvokeAsyncCompletedEventArgs posted by
        /// InvokeAsync, which holds Results, Error, Cancelled and the userState given to
        /// ValidateUserAsync.
        /// </summary>
        private void OnValidateUserCompleted(object state) {
            if ((this.ValidateUserCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ValidateUserCompleted(this, new ValidateUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null userState, so handlers cannot tell overlapping ValidateUser calls apart
        /// through e.UserState. Use the four-argument overload for that.
        /// </summary>
        public void ValidateUserAsync(string userEmail, string password, DravaLio userloginInfo) {
            this.ValidateUserAsync(userEmail, password, userloginInfo, null);
        }
        
        public void ValidateUserAsync(string userEmail, string password, DravaLio userloginInfo, object userState) {
            // Each of the three adapters is created only when its field is still null, so after
            // the first call all three are reused for the lifetime of this client instance.
            if ((this.onBeginValidateUserDelegate == null)) {
                this.onBeginValidateUserDelegate = new BeginOperationDelegate(this.OnBeginValidateUser);
            }
            if ((this.onEndValidateUserDelegate == null)) {
                this.onEndValidateUserDelegate = new EndOperationDelegate(this.OnEndValidateUser);
            }
            if ((this.onValidateUserCompletedDelegate == null)) {
                this.onValidateUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnValidateUserCompleted);
            }
            // The order of this array fixes the indexes that OnBeginValidateUser reads: email,
            // password, login info. InvokeAsync returns without waiting, and the outcome is
            // available only through ValidateUserCompleted.
            base.InvokeAsync(this.onBeginValidateUserDelegate, new object[] {
                        userEmail,
                        password,
                        userloginInfo}, this.onEndValidateUserDelegate, this.onValidateUserCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Out parameters come first in this signature. The bool return value and both out values
        /// are all taken from the one reply, so the caller gets the expired flag and the UserData
        /// together with the answer.
        /// </summary>
        public bool ValidateCreatorUser(out bool isCreatorMemberExpired, out UserData userInfoData, string userEmail, string password) {
            return base.Channel.ValidateCreatorUser(out isCreatorMemberExpired, out userInfoData, userEmail, password);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginValidateCreatorUser(string userEmail, string password, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginValidateCreatorUser(userEmail, password, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndValidateCreatorUser(out bool isCreatorMemberExpired, out UserData userInfoData, System.IAsyncResult result) {
            return base.Channel.EndValidateCreatorUser(out isCreatorMemberExpired, out userInfoData, result);
        }
        
        /// <summary>
        /// Reads two entries, the email at index 0 and the password at index 1, matching the array
        /// built in ValidateCreatorUserAsync.
        /// </summary>
        private System.IAsyncResult OnBeginValidateCreatorUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string userEmail = ((string)(inValues[0]));
            string password = ((string)(inValues[1]));
            return this.BeginValidateCreatorUser(userEmail, password, callback, asyncState);
        }
        
        private object[] OnEndValidateCreatorUser(System.IAsyncResult result) {
            // Gives both out locals their default values, false and null, before the End call.
            // EndValidateCreatorUser then assigns them. If it throws, no Results array is built
            // and the defaults are never seen.
            bool isCreatorMemberExpired = this.GetDefaultValueForInitialization<bool>();
            CylaDor.ExperienceServices.CreatorServices.UserData userInfoData = this.GetDefaultValueForInitialization<CylaDor.ExperienceServices.CreatorServices.UserData>();
            bool retVal = this.EndValidateCreatorUser(out isCreatorMemberExpired, out userInfoData, result);
            // Results layout: index 0 holds the expired flag, index 1 the UserData and index 2 the
            // bool return value. The out values come before the return value, so any code reading
            // e.Results by index has to follow this order.
            return new object[] {
                    isCreatorMemberExpired,
                    userInfoData,
                    retVal};
        }
        
        /// <summary>
        /// Same dispatch as OnValidateUserCompleted. Here the event args receive the three-entry
        /// Results array built by OnEndValidateCreatorUser.
        /// </summary>
        private void OnValidateCreatorUserCompleted(object state) {
            if ((this.ValidateCreatorUserCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ValidateCreatorUserCompleted(this, new ValidateCreatorUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ValidateCreatorUserAsync(string userEmail, string password) {
            this.ValidateCreatorUserAsync(userEmail, password, null);
        }
        
        /// <summary>
        /// Lazily builds the ValidateCreatorUser adapters and queues the call. Only email and
        /// password travel in the array, because the out values come back in Results.
        /// </summary>
        public void ValidateCreatorUserAsync(string userEmail, string password, object userState) {
            if ((this.onBeginValidateCreatorUserDelegate == null)) {
                this.onBeginValidateCreatorUserDelegate = new BeginOperationDelegate(this.OnBeginValidateCreatorUser);
            }
            if ((this.onEndValidateCreatorUserDelegate == null)) {
                this.onEndValidateCreatorUserDelegate = new EndOperationDelegate(this.OnEndValidateCreatorUser);
            }
            if ((this.onValidateCreatorUserCompletedDelegate == null)) {
                this.onValidateCreatorUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnValidateCreatorUserCompleted);
            }
            base.InvokeAsync(this.onBeginValidateCreatorUserDelegate, new object[] {
                        userEmail,
                        password}, this.onEndValidateCreatorUserDelegate, this.onValidateCreatorUserCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Identifies the user by an ID string instead of email and password. It sends the same
        /// DravaLio value as ValidateUser and also returns UserData.
        /// </summary>
        public UserData ValidateUserSocialNetwork(string userID, DravaLio userloginInfo) {
            return base.Channel.ValidateUserSocialNetwork(userID, userloginInfo);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginValidateUserSocialNetwork(string userID, DravaLio userloginInfo, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginValidateUserSocialNetwork(userID, userloginInfo, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public UserData EndValidateUserSocialNetwork(System.IAsyncResult result) {
            return base.Channel.EndValidateUserSocialNetwork(result);
        }
        
        /// <summary>
        /// Index 0 is the string ID and index 1 the DravaLio value, in the order set by
        /// ValidateUserSocialNetworkAsync.
        /// </summary>
        private System.IAsyncResult OnBeginValidateUserSocialNetwork(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string userID = ((string)(inValues[0]));
            DravaLio userloginInfo = ((DravaLio)(inValues[1]));
            return this.BeginValidateUserSocialNetwork(userID, userloginInfo, callback, asyncState);
        }
        
        /// <summary>
        /// Packs the single UserData reply at index 0, the same layout as the ValidateUser End
        /// adapter.
        /// </summary>
        private object[] OnEndValidateUserSocialNetwork(System.IAsyncResult result) {
            UserData retVal = this.EndValidateUserSocialNetwork(result);
            return new object[] {
                    retVal};
        }
        
        private void OnValidateUserSocialNetworkCompleted(object state) {
            if ((this.ValidateUserSocialNetworkCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ValidateUserSocialNetworkCompleted(this, new ValidateUserSocialNetworkCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ValidateUserSocialNetworkAsync(string userID, DravaLio userloginInfo) {
            this.ValidateUserSocialNetworkAsync(userID, userloginInfo, null);
        }
        
        /// <summary>
        /// Lazy creation and queuing follow ValidateUserAsync. The two-element array below must
        /// stay in the order that OnBeginValidateUserSocialNetwork unpacks.
        /// </summary>
        public void ValidateUserSocialNetworkAsync(string userID, DravaLio userloginInfo, object userState) {
            if ((this.onBeginValidateUserSocialNetworkDelegate == null)) {
                this.onBeginValidateUserSocialNetworkDelegate = new BeginOperationDelegate(this.OnBeginValidateUserSocialNetwork);
            }
            if ((this.onEndValidateUserSocialNetworkDelegate == null)) {
                this.onEndValidateUserSocialNetworkDelegate = new EndOperationDelegate(this.OnEndValidateUserSocialNetwork);
            }
            if ((this.onValidateUserSocialNetworkCompletedDelegate == null)) {
                this.onValidateUserSocialNetworkCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnValidateUserSocialNetworkCompleted);
            }
            base.InvokeAsync(this.onBeginValidateUserSocialNetworkDelegate, new object[] {
                        userID,
                        userloginInfo}, this.onEndValidateUserSocialNetworkDelegate, this.onValidateUserSocialNetworkCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Like ValidateCreatorUser, it returns a bool and gives the profile through an out
        /// parameter. Both come from the same reply.
        /// </summary>
        public bool RetrieveUserProfile(out UserData userInfoData, string userEmail, string password) {
            return base.Channel.RetrieveUserProfile(out userInfoData, userEmail, password);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRetrieveUserProfile(string userEmail, string password, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRetrieveUserProfile(userEmail, password, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndRetrieveUserProfile(out UserData userInfoData, System.IAsyncResult result) {
            return base.Channel.EndRetrieveUserProfile(out userInfoData, result);
        }
        
        /// <summary>
        /// Email at index 0 and password at index 1, as for ValidateCreatorUser.
        /// </summary>
        private System.IAsyncResult OnBeginRetrieveUserProfile(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string userEmail = ((string)(inValues[0]));
            string password = ((string)(inValues[1]));
            return this.BeginRetrieveUserProfile(userEmail, password, callback, asyncState);
        }
        
        /// <summary>
        /// Results layout: index 0 holds the UserData and index 1 the bool return value. As in
        /// OnEndValidateCreatorUser, the out value precedes the return value.
        /// </summary>
        private object[] OnEndRetrieveUserProfile(System.IAsyncResult result) {
            CylaDor.ExperienceServices.CreatorServices.UserData userInfoData = this.GetDefaultValueForInitialization<CylaDor.ExperienceServices.CreatorServices.UserData>();
            bool retVal = this.EndRetrieveUserProfile(out userInfoData, result);
            return new object[] {
                    userInfoData,
                    retVal};
        }
        
        private void OnRetrieveUserProfileCompleted(object state) {
            if ((this.RetrieveUserProfileCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.RetrieveUserProfileCompleted(this, new RetrieveUserProfileCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RetrieveUserProfileAsync(string userEmail, string password) {
            this.RetrieveUserProfileAsync(userEmail, password, null);
        }
        
        /// <summary>
        /// Sends only email and password. The profile comes back at index 0 of e.Results and the
        /// bool at index 1.
        /// </summary>
        public void RetrieveUserProfileAsync(string userEmail, string password, object userState) {
            if ((this.onBeginRetrieveUserProfileDelegate == null)) {
                this.onBeginRetrieveUserProfileDelegate = new BeginOperationDelegate(this.OnBeginRetrieveUserProfile);
            }
            if ((this.onEndRetrieveUserProfileDelegate == null)) {
                this.onEndRetrieveUserProfileDelegate = new EndOperationDelegate(this.OnEndRetrieveUserProfile);
            }
            if ((this.onRetrieveUserProfileCompletedDelegate == null)) {
                this.onRetrieveUserProfileCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRetrieveUserProfileCompleted);
            }
            base.InvokeAsync(this.onBeginRetrieveUserProfileDelegate, new object[] {
                        userEmail,
                        password}, this.onEndRetrieveUserProfileDelegate, this.onRetrieveUserProfileCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Takes a numeric user ID, while the validation calls above take an email or an ID string.
        /// It returns the bool the service replies with.
        /// </summary>
        public bool HasColiseumStartMeetingLicense(int userID) {
            return base.Channel.HasColiseumStartMeetingLicense(userID);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginHasColiseumStartMeetingLicense(int userID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginHasColiseumStartMeetingLicense(userID, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndHasColiseumStartMeetingLicense(System.IAsyncResult result) {
            return base.Channel.EndHasColiseumStartMeetingLicense(result);
        }
        
        private System.IAsyncResult OnBeginHasColiseumStartMeetingLicense(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Unboxing cast: the entry has to be a boxed int. HasColiseumStartMeetingLicenseAsync
            // ensures this because its parameter is an int.
            int userID = ((int)(inValues[0]));
            return this.BeginHasColiseumStartMeetingLicense(userID, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the bool reply as the single Results entry. The bool is boxed, since Results is an
        /// object array.
        /// </summary>
        private object[] OnEndHasColiseumStartMeetingLicense(System.IAsyncResult result) {
            bool retVal = this.EndHasColiseumStartMeetingLicense(result);
            return new object[] {
                    retVal};
        }
        
        private void OnHasColiseumStartMeetingLicenseCompleted(object state) {
            if ((this.HasColiseumStartMeetingLicenseCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.HasColiseumStartMeetingLicenseCompleted(this, new HasColiseumStartMeetingLicenseCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void HasColiseumStartMeetingLicenseAsync(int userID) {
            this.HasColiseumStartMeetingLicenseAsync(userID, null);
        }
        
        /// <summary>
        /// Queues the call with a one-element array holding the user ID.
        /// </summary>
        public void HasColiseumStartMeetingLicenseAsync(int userID, object userState) {
            if ((this.onBeginHasColiseumStartMeetingLicenseDelegate == null)) {
                this.onBeginHasColiseumStartMeetingLicenseDelegate = new BeginOperationDelegate(this.OnBeginHasColiseumStartMeetingLicense);
            }
            if ((this.onEndHasColiseumStartMeetingLicenseDelegate == null)) {
                this.onEndHasColiseumStartMeetingLicenseDelegate = new EndOperationDelegate(this.OnEndHasColiseumStartMeetingLicense);
            }
            if ((this.onHasColiseumStartMeetingLicenseCompletedDelegate == null)) {
                this.onHasColiseumStartMeetingLicenseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnHasColiseumStartMeetingLicenseCompleted);
            }
            base.InvokeAsync(this.onBeginHasColiseumStartMeetingLicenseDelegate, new object[] {
                        userID}, this.onEndHasColiseumStartMeetingLicenseDelegate, this.onHasColiseumStartMeetingLicenseCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Returns nothing. A rejected or failed activation can only show up as an exception thrown
        /// by the channel.
        /// </summary>
        public void ActivateProductKey(string productKey, int userID) {
            base.Channel.ActivateProductKey(productKey, userID);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginActivateProductKey(string productKey, int userID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginActivateProductKey(productKey, userID, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndActivateProductKey(System.IAsyncResult result) {
            base.Channel.EndActivateProductKey(result);
        }
        
        /// <summary>
        /// Product key at index 0 and user ID at index 1. The key is a string and the ID a boxed
        /// int, so swapping them in the array would fail the casts with InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginActivateProductKey(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string productKey = ((string)(inValues[0]));
            int userID = ((int)(inValues[1]));
            return this.BeginActivateProductKey(productKey, userID, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null instead of an empty array because there is no output. Calling
        /// EndActivateProductKey is still needed to complete the call and surface any exception as
        /// e.Error.
        /// </summary>
        private object[] OnEndActivateProductKey(System.IAsyncResult result) {
            this.EndActivateProductKey(result);
            return null;
        }
        
        /// <summary>
        /// Ignores e.Results, which is null for this operation, and forwards only the error,
        /// cancellation flag and user state.
        /// </summary>
        private void OnActivateProductKeyCompleted(object state) {
            if ((this.ActivateProductKeyCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ActivateProductKeyCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ActivateProductKeyAsync(string productKey, int userID) {
            this.ActivateProductKeyAsync(productKey, userID, null);
        }
        
        /// <summary>
        /// Queues productKey and userID in the order OnBeginActivateProductKey reads them. The
        /// outcome arrives through ActivateProductKeyCompleted.
        /// </summary>
        public void ActivateProductKeyAsync(string productKey, int userID, object userState) {
            if ((this.onBeginActivateProductKeyDelegate == null)) {
                this.onBeginActivateProductKeyDelegate = new BeginOperationDelegate(this.OnBeginActivateProductKey);
            }
            if ((this.onEndActivateProductKeyDelegate == null)) {
                this.onEndActivateProductKeyDelegate = new EndOperationDelegate(this.OnEndActivateProductKey);
            }
            if ((this.onActivateProductKeyCompletedDelegate == null)) {
                this.onActivateProductKeyCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnActivateProductKeyCompleted);
            }
            base.InvokeAsync(this.onBeginActivateProductKeyDelegate, new object[] {
                        productKey,
                        userID}, this.onEndActivateProductKeyDelegate, this.onActivateProductKeyCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the numeric user ID, a machine identifier string and the numeric content ID in
        /// that order, and returns the service's bool answer.
        /// </summary>
        public bool CanLoadContent(int userID, string machineid, int contentID) {
            return base.Channel.CanLoadContent(userID, machineid, contentID);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCanLoadContent(int userID, string machineid, int contentID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCanLoadContent(userID, machineid, contentID, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndCanLoadContent(System.IAsyncResult result) {
            return base.Channel.EndCanLoadContent(result);
        }
        
        /// <summary>
        /// The three indexes mix types: int at 0, string at 1 and int at 2. Each cast has to match
        /// the array built in CanLoadContentAsync.
        /// </summary>
        private System.IAsyncResult OnBeginCanLoadContent(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int userID = ((int)(inValues[0]));
            string machineid = ((string)(inValues[1]));
            int contentID = ((int)(inValues[2]));
            return this.BeginCanLoadContent(userID, machineid, contentID, callback, asyncState);
        }
        
        /// <summary>
        /// The bool reply becomes the only Results entry.
        /// </summary>
        private object[] OnEndCanLoadContent(System.IAsyncResult result) {
            bool retVal = this.EndCanLoadContent(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCanLoadContentCompleted(object state) {
            if ((this.CanLoadContentCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CanLoadContentCompleted(this, new CanLoadContentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CanLoadContentAsync(int userID, string machineid, int contentID) {
            this.CanLoadContentAsync(userID, machineid, contentID, null);
        }
        
        /// <summary>
        /// The array order userID, machineid, contentID is what OnBeginCanLoadContent relies on.
        /// </summary>
        public void CanLoadContentAsync(int userID, string machineid, int contentID, object userState) {
            if ((this.onBeginCanLoadContentDelegate == null)) {
                this.onBeginCanLoadContentDelegate = new BeginOperationDelegate(this.OnBeginCanLoadContent);
            }
            if ((this.onEndCanLoadContentDelegate == null)) {
                this.onEndCanLoadContentDelegate = new EndOperationDelegate(this.OnEndCanLoadContent);
            }
            if ((this.onCanLoadContentCompletedDelegate == null)) {
                this.onCanLoadContentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCanLoadContentCompleted);
            }
            base.InvokeAsync(this.onBeginCanLoadContentDelegate, new object[] {
                        userID,
                        machineid,
                        contentID}, this.onEndCanLoadContentDelegate, this.onCanLoadContentCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Asks about one user and one content item by their numeric IDs and returns a bool.
        /// </summary>
        public bool IsContentOwner(int userID, int contentID) {
            return base.Channel.IsContentOwner(userID, contentID);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginIsContentOwner(int userID, int contentID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginIsContentOwner(userID, contentID, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndIsContentOwner(System.IAsyncResult result) {
            return base.Channel.EndIsContentOwner(result);
        }
        
        /// <summary>
        /// User ID at index 0 and content ID at index 1. Both are ints, so swapping them would go
        /// unnoticed by the casts.
        /// </summary>
        private System.IAsyncResult OnBeginIsContentOwner(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int userID = ((int)(inValues[0]));
            int contentID = ((int)(inValues[1]));
            return this.BeginIsContentOwner(userID, contentID, callback, asyncState);
        }
        
        private object[] OnEndIsContentOwner(System.IAsyncResult result) {
            bool retVal = this.EndIsContentOwner(result);
            return new object[] {
                    retVal};
        }
        
        private void OnIsContentOwnerCompleted(object state) {
            if ((this.IsContentOwnerCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.IsContentOwnerCompleted(this, new IsContentOwnerCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void IsContentOwnerAsync(int userID, int contentID) {
            this.IsContentOwnerAsync(userID, contentID, null);
        }
        
        /// <summary>
        /// Keeps userID before contentID so the indexes in OnBeginIsContentOwner line up.
        /// </summary>
        public void IsContentOwnerAsync(int userID, int contentID, object userState) {
            if ((this.onBeginIsContentOwnerDelegate == null)) {
                this.onBeginIsContentOwnerDelegate = new BeginOperationDelegate(this.OnBeginIsContentOwner);
            }
            if ((this.onEndIsContentOwnerDelegate == null)) {
                this.onEndIsContentOwnerDelegate = new EndOperationDelegate(this.OnEndIsContentOwner);
            }
            if ((this.onIsContentOwnerCompletedDelegate == null)) {
                this.onIsContentOwnerCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIsContentOwnerCompleted);
            }
            base.InvokeAsync(this.onBeginIsContentOwnerDelegate, new object[] {
                        userID,
                        contentID}, this.onEndIsContentOwnerDelegate, this.onIsContentOwnerCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Returns an EonContentCollection for the given numeric user ID.
        /// </summary>
        public EonContentCollection GetMyEopContent(int userID) {
            return base.Channel.GetMyEopContent(userID);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetMyEopContent(int userID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMyEopContent(userID, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public EonContentCollection EndGetMyEopContent(System.IAsyncResult result) {
            return base.Channel.EndGetMyEopContent(result);
        }
        
        /// <summary>
        /// A single int at index 0.
        /// </summary>
        private System.IAsyncResult OnBeginGetMyEopContent(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int userID = ((int)(inValues[0]));
            return this.BeginGetMyEopContent(userID, callback, asyncState);
        }
        
        /// <summary>
        /// The whole collection is placed as one entry at index 0 of Results, not spread across the
        /// array.
        /// </summary>
        private object[] OnEndGetMyEopContent(System.IAsyncResult result) {
            EonContentCollection retVal = this.EndGetMyEopContent(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetMyEopContentCompleted(object state) {
            if ((this.GetMyEopContentCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetMyEopContentCompleted(this, new GetMyEopContentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetMyEopContentAsync(int userID) {
            this.GetMyEopContentAsync(userID, null);
        }
        
        /// <summary>
        /// Queues a one-element array with the user ID.
        /// </summary>
        public void GetMyEopContentAsync(int userID, object userState) {
            if ((this.onBeginGetMyEopContentDelegate == null)) {
                this.onBeginGetMyEopContentDelegate = new BeginOperationDelegate(this.OnBeginGetMyEopContent);
            }
            if ((this.onEndGetMyEopContentDelegate == null)) {
                this.onEndGetMyEopContentDelegate = new EndOperationDelegate(this.OnEndGetMyEopContent);
            }
            if ((this.onGetMyEopContentCompletedDelegate == null)) {
                this.onGetMyEopContentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMyEopContentCompleted);
            }
            base.InvokeAsync(this.onBeginGetMyEopContentDelegate, new object[] {
                        userID}, this.onEndGetMyEopContentDelegate, this.onGetMyEopContentCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Fetches one EonContent item by content ID. The FileFormat enum value is sent with it.
        /// </summary>
        public EonContent GetContent(int contentID, FileFormat fileType) {
            return base.Channel.GetContent(contentID, fileType);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetContent(int contentID, FileFormat fileType, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetContent(contentID, fileType, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public EonContent EndGetContent(System.IAsyncResult result) {
            return base.Channel.EndGetContent(result);
        }
        
        /// <summary>
        /// The FileFormat value was boxed when GetContentAsync built the array and unboxes here to
        /// the same enum type at index 1.
        /// </summary>
        private System.IAsyncResult OnBeginGetContent(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int contentID = ((int)(inValues[0]));
            CylaDor.ExperienceServices.CreatorServices.FileFormat fileType = ((CylaDor.ExperienceServices.CreatorServices.FileFormat)(inValues[1]));
            return this.BeginGetContent(contentID, fileType, callback, asyncState);
        }
        
        /// <summary>
        /// The single EonContent reply goes to index 0 of Results.
        /// </summary>
        private object[] OnEndGetContent(System.IAsyncResult result) {
            EonContent retVal = this.EndGetContent(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetContentCompleted(object state) {
            if ((this.GetContentCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetContentCompleted(this, new GetContentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetContentAsync(int contentID, FileFormat fileType) {
            this.GetContentAsync(contentID, fileType, null);
        }
        
        /// <summary>
        /// contentID must stay at index 0 and fileType at index 1 for OnBeginGetContent.
        /// </summary>
        public void GetContentAsync(int contentID, FileFormat fileType, object userState) {
            if ((this.onBeginGetContentDelegate == null)) {
                this.onBeginGetContentDelegate = new BeginOperationDelegate(this.OnBeginGetContent);
            }
            if ((this.onEndGetContentDelegate == null)) {
                this.onEndGetContentDelegate = new EndOperationDelegate(this.OnEndGetContent);
            }
            if ((this.onGetContentCompletedDelegate == null)) {
                this.onGetContentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetContentCompleted);
            }
            base.InvokeAsync(this.onBeginGetContentDelegate, new object[] {
                        contentID,
                        fileType}, this.onEndGetContentDelegate, this.onGetContentCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Takes no arguments and returns the full EonCategoryCollection the service sends.
        /// </summary>
        public EonCategoryCollection GetCategoryList() {
            return base.Channel.GetCategoryList();
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCategoryList(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCategoryList(callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public EonCategoryCollection EndGetCategoryList(System.IAsyncResult result) {
            return base.Channel.EndGetCategoryList(result);
        }
        
        /// <summary>
        /// inValues is null for this operation and is never read. Only the callback and state are
        /// forwarded.
        /// </summary>
        private System.IAsyncResult OnBeginGetCategoryList(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetCategoryList(callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the category collection as the single Results entry.
        /// </summary>
        private object[] OnEndGetCategoryList(System.IAsyncResult result) {
            EonCategoryCollection retVal = this.EndGetCategoryList(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetCategoryListCompleted(object state) {
            if ((this.GetCategoryListCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetCategoryListCompleted(this, new GetCategoryListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetCategoryListAsync() {
            this.GetCategoryListAsync(null);
        }
        
        public void GetCategoryListAsync(object userState) {
            if ((this.onBeginGetCategoryListDelegate == null)) {
                this.onBeginGetCategoryListDelegate = new BeginOperationDelegate(this.OnBeginGetCategoryList);
            }
            if ((this.onEndGetCategoryListDelegate == null)) {
                this.onEndGetCategoryListDelegate = new EndOperationDelegate(this.OnEndGetCategoryList);
            }
            if ((this.onGetCategoryListCompletedDelegate == null)) {
                this.onGetCategoryListCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCategoryListCompleted);
            }
            // Passes null instead of an argument array because OnBeginGetCategoryList reads
            // nothing from it.
            base.InvokeAsync(this.onBeginGetCategoryListDelegate, null, this.onEndGetCategoryListDelegate, this.onGetCategoryListCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Keyed by a numeric category ID, unlike the two list calls that follow, which take a user
        /// ID. All three return EonMediaCollection.
        /// </summary>
        public EonMediaCollection GetMusicListByEON(int categoryID) {
            return base.Channel.GetMusicListByEON(categoryID);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetMusicListByEON(int categoryID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMusicListByEON(categoryID, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public EonMediaCollection EndGetMusicListByEON(System.IAsyncResult result) {
            return base.Channel.EndGetMusicListByEON(result);
        }
        
        /// <summary>
        /// The category ID is the only entry, at index 0.
        /// </summary>
        private System.IAsyncResult OnBeginGetMusicListByEON(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int categoryID = ((int)(inValues[0]));
            return this.BeginGetMusicListByEON(categoryID, callback, asyncState);
        }
        
        private object[] OnEndGetMusicListByEON(System.IAsyncResult result) {
            EonMediaCollection retVal = this.EndGetMusicListByEON(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetMusicListByEONCompleted(object state) {
            if ((this.GetMusicListByEONCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetMusicListByEONCompleted(this, new GetMusicListByEONCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetMusicListByEONAsync(int categoryID) {
            this.GetMusicListByEONAsync(categoryID, null);
        }
        
        /// <summary>
        /// Queues the category ID alone.
        /// </summary>
        public void GetMusicListByEONAsync(int categoryID, object userState) {
            if ((this.onBeginGetMusicListByEONDelegate == null)) {
                this.onBeginGetMusicListByEONDelegate = new BeginOperationDelegate(this.OnBeginGetMusicListByEON);
            }
            if ((this.onEndGetMusicListByEONDelegate == null)) {
                this.onEndGetMusicListByEONDelegate = new EndOperationDelegate(this.OnEndGetMusicListByEON);
            }
            if ((this.onGetMusicListByEONCompletedDelegate == null)) {
                this.onGetMusicListByEONCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMusicListByEONCompleted);
            }
            base.InvokeAsync(this.onBeginGetMusicListByEONDelegate, new object[] {
                        categoryID}, this.onEndGetMusicListByEONDelegate, this.onGetMusicListByEONCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Returns an EonMediaCollection for a numeric user ID.
        /// </summary>
        public EonMediaCollection GetVideoListByUser(int userID) {
            return base.Channel.GetVideoListByUser(userID);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVideoListByUser(int userID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideoListByUser(userID, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public EonMediaCollection EndGetVideoListByUser(System.IAsyncResult result) {
            return base.Channel.EndGetVideoListByUser(result);
        }
        
        /// <summary>
        /// The user ID is read from index 0.
        /// </summary>
        private System.IAsyncResult OnBeginGetVideoListByUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int userID = ((int)(inValues[0]));
            return this.BeginGetVideoListByUser(userID, callback, asyncState);
        }
        
        private object[] OnEndGetVideoListByUser(System.IAsyncResult result) {
            EonMediaCollection retVal = this.EndGetVideoListByUser(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetVideoListByUserCompleted(object state) {
            if ((this.GetVideoListByUserCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetVideoListByUserCompleted(this, new GetVideoListByUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVideoListByUserAsync(int userID) {
            this.GetVideoListByUserAsync(userID, null);
        }
        
        /// <summary>
        /// Queues a one-element array with the user ID.
        /// </summary>
        public void GetVideoListByUserAsync(int userID, object userState) {
            if ((this.onBeginGetVideoListByUserDelegate == null)) {
                this.onBeginGetVideoListByUserDelegate = new BeginOperationDelegate(this.OnBeginGetVideoListByUser);
            }
            if ((this.onEndGetVideoListByUserDelegate == null)) {
                this.onEndGetVideoListByUserDelegate = new EndOperationDelegate(this.OnEndGetVideoListByUser);
            }
            if ((this.onGetVideoListByUserCompletedDelegate == null)) {
                this.onGetVideoListByUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVideoListByUserCompleted);
            }
            base.InvokeAsync(this.onBeginGetVideoListByUserDelegate, new object[] {
                        userID}, this.onEndGetVideoListByUserDelegate, this.onGetVideoListByUserCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Same shape as GetVideoListByUser: a numeric user ID in and an EonMediaCollection out.
        /// </summary>
        public EonMediaCollection GetPowerpointListByUser(int userID) {
            return base.Channel.GetPowerpointListByUser(userID);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetPowerpointListByUser(int userID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPowerpointListByUser(userID, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public EonMediaCollection EndGetPowerpointListByUser(System.IAsyncResult result) {
            return base.Channel.EndGetPowerpointListByUser(result);
        }
        
        /// <summary>
        /// The user ID is read from index 0.
        /// </summary>
        private System.IAsyncResult OnBeginGetPowerpointListByUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int userID = ((int)(inValues[0]));
            return this.BeginGetPowerpointListByUser(userID, callback, asyncState);
        }
        
        private object[] OnEndGetPowerpointListByUser(System.IAsyncResult result) {
            EonMediaCollection retVal = this.EndGetPowerpointListByUser(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetPowerpointListByUserCompleted(object state) {
            if ((this.GetPowerpointListByUserCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetPowerpointListByUserCompleted(this, new GetPowerpointListByUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetPowerpointListByUserAsync(int userID) {
            this.GetPowerpointListByUserAsync(userID, null);
        }
        
        /// <summary>
        /// Queues the user ID for OnBeginGetPowerpointListByUser.
        /// </summary>
        public void GetPowerpointListByUserAsync(int userID, object userState) {
            if ((this.onBeginGetPowerpointListByUserDelegate == null)) {
                this.onBeginGetPowerpointListByUserDelegate = new BeginOperationDelegate(this.OnBeginGetPowerpointListByUser);
            }
            if ((this.onEndGetPowerpointListByUserDelegate == null)) {
                this.onEndGetPowerpointListByUserDelegate = new EndOperationDelegate(this.OnEndGetPowerpointListByUser);
            }
            if ((this.onGetPowerpointListByUserCompletedDelegate == null)) {
                this.onGetPowerpointListByUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPowerpointListByUserCompleted);
            }
            base.InvokeAsync(this.onBeginGetPowerpointListByUserDelegate, new object[] {
                        userID}, this.onEndGetPowerpointListByUserDelegate, this.onGetPowerpointListByUserCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Returns nothing. Whatever the service changes is not reported back, and only an
        /// exception signals failure.
        /// </summary>
        public void IncreaseDownloadCount(int userID, int contentID) {
            base.Channel.IncreaseDownloadCount(userID, contentID);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginIncreaseDownloadCount(int userID, int contentID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginIncreaseDownloadCount(userID, contentID, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndIncreaseDownloadCount(System.IAsyncResult result) {
            base.Channel.EndIncreaseDownloadCount(result);
        }
        
        /// <summary>
        /// User ID at index 0 and content ID at index 1. Both are ints, so their order in
        /// IncreaseDownloadCountAsync must be kept by hand.
        /// </summary>
        private System.IAsyncResult OnBeginIncreaseDownloadCount(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int userID = ((int)(inValues[0]));
            int contentID = ((int)(inValues[1]));
            return this.BeginIncreaseDownloadCount(userID, contentID, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because there is no output. The End call still completes the operation and
        /// lets InvokeAsync capture any exception.
        /// </summary>
        private object[] OnEndIncreaseDownloadCount(System.IAsyncResult result) {
            this.EndIncreaseDownloadCount(result);
            return null;
        }
        
        /// <summary>
        /// Raises the event with base AsyncCompletedEventArgs, since there is no Results array to
        /// pass on.
        /// </summary>
        private void OnIncreaseDownloadCountCompleted(object state) {
            if ((this.IncreaseDownloadCountCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.IncreaseDownloadCountCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void IncreaseDownloadCountAsync(int userID, int contentID) {
            this.IncreaseDownloadCountAsync(userID, contentID, null);
        }
        
        /// <summary>
        /// userID before contentID, matching OnBeginIncreaseDownloadCount.
        /// </summary>
        public void IncreaseDownloadCountAsync(int userID, int contentID, object userState) {
            if ((this.onBeginIncreaseDownloadCountDelegate == null)) {
                this.onBeginIncreaseDownloadCountDelegate = new BeginOperationDelegate(this.OnBeginIncreaseDownloadCount);
            }
            if ((this.onEndIncreaseDownloadCountDelegate == null)) {
                this.onEndIncreaseDownloadCountDelegate = new EndOperationDelegate(this.OnEndIncreaseDownloadCount);
            }
            if ((this.onIncreaseDownloadCountCompletedDelegate == null)) {
                this.onIncreaseDownloadCountCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIncreaseDownloadCountCompleted);
            }
            base.InvokeAsync(this.onBeginIncreaseDownloadCountDelegate, new object[] {
                        userID,
                        contentID}, this.onEndIncreaseDownloadCountDelegate, this.onIncreaseDownloadCountCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Lists content for a numeric user ID, filtered or shaped by the FileFormat argument on
        /// the service side. It returns an EonContentCollection.
        /// </summary>
        public EonContentCollection GetUserContent(int userID, FileFormat fileType) {
            return base.Channel.GetUserContent(userID, fileType);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetUserContent(int userID, FileFormat fileType, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUserContent(userID, fileType, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public EonContentCollection EndGetUserContent(System.IAsyncResult result) {
            return base.Channel.EndGetUserContent(result);
        }
        
        /// <summary>
        /// Int user ID at index 0 and the boxed FileFormat at index 1.
        /// </summary>
        private System.IAsyncResult OnBeginGetUserContent(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int userID = ((int)(inValues[0]));
            CylaDor.ExperienceServices.CreatorServices.FileFormat fileType = ((CylaDor.ExperienceServices.CreatorServices.FileFormat)(inValues[1]));
            return this.BeginGetUserContent(userID, fileType, callback, asyncState);
        }
        
        /// <summary>
        /// The collection goes to index 0 of Results.
        /// </summary>
        private object[] OnEndGetUserContent(System.IAsyncResult result) {
            EonContentCollection retVal = this.EndGetUserContent(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetUserContentCompleted(object state) {
            if ((this.GetUserContentCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetUserContentCompleted(this, new GetUserContentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetUserContentAsync(int userID, FileFormat fileType) {
            this.GetUserContentAsync(userID, fileType, null);
        }
        
        /// <summary>
        /// Keeps userID at index 0 and fileType at index 1.
        /// </summary>
        public void GetUserContentAsync(int userID, FileFormat fileType, object userState) {
            if ((this.onBeginGetUserContentDelegate == null)) {
                this.onBeginGetUserContentDelegate = new BeginOperationDelegate(this.OnBeginGetUserContent);
            }
            if ((this.onEndGetUserContentDelegate == null)) {
                this.onEndGetUserContentDelegate = new EndOperationDelegate(this.OnEndGetUserContent);
            }
            if ((this.onGetUserContentCompletedDelegate == null)) {
                this.onGetUserContentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUserContentCompleted);
            }
            base.InvokeAsync(this.onBeginGetUserContentDelegate, new object[] {
                        userID,
                        fileType}, this.onEndGetUserContentDelegate, this.onGetUserContentCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the VideoURL string with the user and content IDs and returns nothing. Success is
        /// known only when no exception is thrown.
        /// </summary>
        public void UpdateContentVideoURL(int userID, int contentID, string VideoURL) {
            base.Channel.UpdateContentVideoURL(userID, contentID, VideoURL);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUpdateContentVideoURL(int userID, int contentID, string VideoURL, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateContentVideoURL(userID, contentID, VideoURL, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndUpdateContentVideoURL(System.IAsyncResult result) {
            base.Channel.EndUpdateContentVideoURL(result);
        }
        
        /// <summary>
        /// Two ints at indexes 0 and 1, then the VideoURL string at index 2, in the order
        /// UpdateContentVideoURLAsync builds them.
        /// </summary>
        private System.IAsyncResult OnBeginUpdateContentVideoURL(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int userID = ((int)(inValues[0]));
            int contentID = ((int)(inValues[1]));
            string VideoURL = ((string)(inValues[2]));
            return this.BeginUpdateContentVideoURL(userID, contentID, VideoURL, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the operation has no output. It still calls End so the call
        /// completes and any exception reaches e.Error.
        /// </summary>
        private object[] OnEndUpdateContentVideoURL(System.IAsyncResult result) {
            this.EndUpdateContentVideoURL(result);
            return null;
        }
        
        /// <summary>
        /// Forwards only error, cancellation flag and user state. Results is not used.
        /// </summary>
        private void OnUpdateContentVideoURLCompleted(object state) {
            if ((this.UpdateContentVideoURLCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.UpdateContentVideoURLCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UpdateContentVideoURLAsync(int userID, int contentID, string VideoURL) {
            this.UpdateContentVideoURLAsync(userID, contentID, VideoURL, null);
        }
        
        /// <summary>
        /// The three-element array must keep userID, contentID, VideoURL in this order.
        /// </summary>
        public void UpdateContentVideoURLAsync(int userID, int contentID, string VideoURL, object userState) {
            if ((this.onBeginUpdateContentVideoURLDelegate == null)) {
                this.onBeginUpdateContentVideoURLDelegate = new BeginOperationDelegate(this.OnBeginUpdateContentVideoURL);
            }
            if ((this.onEndUpdateContentVideoURLDelegate == null)) {
                this.onEndUpdateContentVideoURLDelegate = new EndOperationDelegate(this.OnEndUpdateContentVideoURL);
            }
            if ((this.onUpdateContentVideoURLCompletedDelegate == null)) {
                this.onUpdateContentVideoURLCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateContentVideoURLCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateContentVideoURLDelegate, new object[] {
                        userID,
                        contentID,
                        VideoURL}, this.onEndUpdateContentVideoURLDelegate, this.onUpdateContentVideoURLCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Returns the string the service produces for the given user and content IDs.
        /// </summary>
        public string RetrieveSceneShareURL(int userID, int contentID) {
            return base.Channel.RetrieveSceneShareURL(userID, contentID);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRetrieveSceneShareURL(int userID, int contentID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRetrieveSceneShareURL(userID, contentID, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndRetrieveSceneShareURL(System.IAsyncResult result) {
            return base.Channel.EndRetrieveSceneShareURL(result);
        }
        
        /// <summary>
        /// User ID at index 0 and content ID at index 1, both ints.
        /// </summary>
        private System.IAsyncResult OnBeginRetrieveSceneShareURL(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int userID = ((int)(inValues[0]));
            int contentID = ((int)(inValues[1]));
            return this.BeginRetrieveSceneShareURL(userID, contentID, callback, asyncState);
        }
        
        /// <summary>
        /// The string reply is the only Results entry. It may be null if the service sent none.
        /// </summary>
        private object[] OnEndRetrieveSceneShareURL(System.IAsyncResult result) {
            string retVal = this.EndRetrieveSceneShareURL(result);
            return new object[] {
                    retVal};
        }
        
        private void OnRetrieveSceneShareURLCompleted(object state) {
            if ((this.RetrieveSceneShareURLCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.RetrieveSceneShareURLCompleted(this, new RetrieveSceneShareURLCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RetrieveSceneShareURLAsync(int userID, int contentID) {
            this.RetrieveSceneShareURLAsync(userID, contentID, null);
        }
        
        /// <summary>
        /// Queues userID and contentID in the order OnBeginRetrieveSceneShareURL reads them.
        /// </summary>
        public void RetrieveSceneShareURLAsync(int userID, int contentID, object userState) {
            if ((this.onBeginRetrieveSceneShareURLDelegate == null)) {
                this.onBeginRetrieveSceneShareURLDelegate = new BeginOperationDelegate(this.OnBeginRetrieveSceneShareURL);
            }
            if ((this.onEndRetrieveSceneShareURLDelegate == null)) {
                this.onEndRetrieveSceneShareURLDelegate = new EndOperationDelegate(this.OnEndRetrieveSceneShareURL);
            }
            if ((this.onRetrieveSceneShareURLCompletedDelegate == null)) {
                this.onRetrieveSceneShareURLCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRetrieveSceneShareURLCompleted);
            }
            base.InvokeAsync(this.onBeginRetrieveSceneShareURLDelegate, new object[] {
                        userID,
                        contentID}, this.onEndRetrieveSceneShareURLDelegate, this.onRetrieveSceneShareURLCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends only the email string and returns the service's bool reply.
        /// </summary>
        public bool SendUserActivationEmail(string userEmail) {
            return base.Channel.SendUserActivationEmail(userEmail);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSendUserActivationEmail(string userEmail, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSendUserActivationEmail(userEmail, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndSendUserActivationEmail(System.IAsyncResult result) {
            return base.Channel.EndSendUserActivationEmail(result);
        }
        
        /// <summary>
        /// The email is read from index 0.
        /// </summary>
        private System.IAsyncResult OnBeginSendUserActivationEmail(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string userEmail = ((string)(inValues[0]));
            return this.BeginSendUserActivationEmail(userEmail, callback, asyncState);
        }
        
        /// <summary>
        /// Boxes the bool reply into the single Results entry.
        /// </summary>
        private object[] OnEndSendUserActivationEmail(System.IAsyncResult result) {
            bool retVal = this.EndSendUserActivationEmail(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSendUserActivationEmailCompleted(object state) {
            if ((this.SendUserActivationEmailCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SendUserActivationEmailCompleted(this, new SendUserActivationEmailCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SendUserActivationEmailAsync(string userEmail) {
            this.SendUserActivationEmailAsync(userEmail, null);
        }
        
        /// <summary>
        /// Queues a one-element array with the email.
        /// </summary>
        public void SendUserActivationEmailAsync(string userEmail, object userState) {
            if ((this.onBeginSendUserActivationEmailDelegate == null)) {
                this.onBeginSendUserActivationEmailDelegate = new BeginOperationDelegate(this.OnBeginSendUserActivationEmail);
            }
            if ((this.onEndSendUserActivationEmailDelegate == null)) {
                this.onEndSendUserActivationEmailDelegate = new EndOperationDelegate(this.OnEndSendUserActivationEmail);
            }
            if ((this.onSendUserActivationEmailCompletedDelegate == null)) {
                this.onSendUserActivationEmailCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSendUserActivationEmailCompleted);
            }
            base.InvokeAsync(this.onBeginSendUserActivationEmailDelegate, new object[] {
                        userEmail}, this.onEndSendUserActivationEmailDelegate, this.onSendUserActivationEmailCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the licensemessage string as given and returns the string the service answers
        /// with. No local processing happens on either value.
        /// </summary>
        public string SignLicenseMessage(string licensemessage) {
            return base.Channel.SignLicenseMessage(licensemessage);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSignLicenseMessage(string licensemessage, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSignLicenseMessage(licensemessage, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndSignLicenseMessage(System.IAsyncResult result) {
            return base.Channel.EndSignLicenseMessage(result);
        }
        
        /// <summary>
        /// The message is read from index 0.
        /// </summary>
        private System.IAsyncResult OnBeginSignLicenseMessage(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string licensemessage = ((string)(inValues[0]));
            return this.BeginSignLicenseMessage(licensemessage, callback, asyncState);
        }
        
        /// <summary>
        /// The string reply becomes index 0 of Results.
        /// </summary>
        private object[] OnEndSignLicenseMessage(System.IAsyncResult result) {
            string retVal = this.EndSignLicenseMessage(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raised on the context captured by SignLicenseMessageAsync, and only when a handler is
        /// attached at that time.
        /// </summary>
        private void OnSignLicenseMessageCompleted(object state) {
            if ((this.SignLicenseMessageCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SignLicenseMessageCompleted(this, new SignLicenseMessageCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SignLicenseMessageAsync(string licensemessage) {
            this.SignLicenseMessageAsync(licensemessage, null);
        }
        
        /// <summary>
        /// Last operation, with the same lazy-creation pattern. The message travels alone in the
        /// argument array.
        /// </summary>
        public void SignLicenseMessageAsync(string licensemessage, object userState) {
            if ((this.onBeginSignLicenseMessageDelegate == null)) {
                this.onBeginSignLicenseMessageDelegate = new BeginOperationDelegate(this.OnBeginSignLicenseMessage);
            }
            if ((this.onEndSignLicenseMessageDelegate == null)) {
                this.onEndSignLicenseMessageDelegate = new EndOperationDelegate(this.OnEndSignLicenseMessage);
            }
            if ((this.onSignLicenseMessageCompletedDelegate == null)) {
                this.onSignLicenseMessageCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSignLicenseMessageCompleted);
            }
            base.InvokeAsync(this.onBeginSignLicenseMessageDelegate, new object[] {
                        licensemessage}, this.onEndSignLicenseMessageDelegate, this.onSignLicenseMessageCompletedDelegate, userState);
        }
    }
}
