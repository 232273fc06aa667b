/*
 * Sends requests to the backend through the sdk's HTTP client and reads the JSON answers into
 * typed result data. The request path is SendApiRequest for transport, headers and error counting,
 * then ReadData for the body checks, Deserialize for the JSON and the checks on data and errors.
 * The Get, Post, Put and Delete helpers all funnel into the same ApiRequest. A migration registry,
 * in which RegisterMigration fills a list and a chain keyed by input type name, lets Migrate
 * upgrade model info step by step, so migrations must be registered before Migrate runs. Static
 * JSON, hashing, checksum, build-id and binary-info helpers complete the class, and request
 * counters live as statics on DalvaTecBase, shared by every instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using TalreZa.Methods.Login;
using TalreZa.Exceptions;
using TalreZa.Models;
using TalreZa.Networking;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Object = System.Object;

namespace TalreZa.Methods {
    public partial class MethodsBase {
        /// <summary>
        /// Used for outgoing request bodies and snapshot info: null members are left out, and
        /// dictionary keys are written unchanged because ProcessDictionaryKeys is off.
        /// </summary>
        public static readonly JsonSerializerSettings JSON_SETTINGS = new JsonSerializerSettings() {
            NullValueHandling = NullValueHandling.Ignore,
            ContractResolver = new DefaultContractResolver {
                NamingStrategy = new DefaultNamingStrategy {
                    ProcessDictionaryKeys = false
                }
            }
        };
        
        /// <summary>
        /// Supplies the HTTP client, base URL, auth token, build id, offline state, error list and
        /// option flags that the methods below read.
        /// </summary>
        protected DalvaTecBase sdk;
        /// <summary>
        /// Kept in step with migrationChain by RegisterMigration; the Find methods search it in
        /// registration order.
        /// </summary>
        protected List<MigrationBase> migrations;

        /// <summary>
        /// Keyed by the input type's short Name, not its full name, so two input types with the
        /// same short name in different namespaces share one key.
        /// </summary>
        protected Dictionary<string, MigrationChainLink> migrationChain;
        
        protected Dictionary<Type, bool> infoTypeMap;

        /// <summary>
        /// The binary info flags that <see cref="ApplyBinaryInfoFlags"/> asks for.
        /// </summary>
        public BinaryInfo BinaryInfoMask { get; set; }

        /// <summary>
        /// Starts with no migrations registered, so Migrate returns every datum unchanged until
        /// RegisterMigration has been called.
        /// </summary>
        public MethodsBase(DalvaTecBase sdk) {
            this.sdk = sdk;
            this.migrations = new List<MigrationBase>();
            this.migrationChain = new Dictionary<string, MigrationChainLink>();
            this.infoTypeMap = new Dictionary<Type, bool>();
        }

        /// <summary>
        /// Sends a request to the backend and returns the data of its response.
        /// </summary>
        private async Task<T[]> ApiRequest<T>(ApiRequestOpts opts, bool assignBuildId) where T : IResultDatum {
            // Any failure from sending is thrown before the body is read.
            var body = await this.SendApiRequest(opts, assignBuildId);
            return this.ReadData<T>(body, opts.endpoint, opts.method.Method);
        }

        /// <summary>
        /// Sends a request to the backend and returns the body of its response; an error answer is thrown as its exception.
        /// </summary>
        protected async Task<string> SendApiRequest(ApiRequestOpts opts, bool assignBuildId = false, IDictionary<string, string> headers = null) {
            var method = opts.method.Method;
            // Checked before any request is built; the false flag marks an offline state seen
            // before sending, unlike the true thrown when a send is cancelled.
            if (this.sdk.IsOffline()) {
                throw new OfflineApiException(method, opts.endpoint, false);
            }

            // Base URL priority: the per-call option, then the sdk's, then the default.
            var baseUrl = opts.baseUrl ?? this.sdk.baseUrl ?? GeneralMethodOpts.DEFAULT_BASE_URL;
            // Trimming both sides joins them with exactly one slash; for example "a/" and "/b"
            // become "a/b".
            var url = baseUrl.TrimEnd('/') + "/" + opts.endpoint.TrimStart('/');
            var request = new HttpRequestMessage(opts.method, url);
            if (opts.requestBody != null) {
                // A string body is sent as it is, taken as JSON already; any other object is
                // serialized with JSON_SETTINGS, so its null members are dropped.
                var json = opts.requestBody as string ?? JsonConvert.SerializeObject(opts.requestBody, JSON_SETTINGS);
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            }
            if (!string.IsNullOrEmpty(this.sdk.AuthHeaderToken)) {
                // TryAddWithoutValidation does not check the token's format and returns false
                // instead of throwing when the header cannot be added.
                request.Headers.TryAddWithoutValidation("Authorization", this.sdk.AuthHeaderToken);
            }
            // The build id header is added only when the caller asks for it, the sdk has one and
            // ShouldSetBuildId allows it.
            if (assignBuildId && this.sdk.BuildId != null && this.ShouldSetBuildId()) {
                request.Headers.TryAddWithoutValidation("X-Build-Id", this.sdk.BuildId);
            }
            // Caller headers are added last; a null dictionary is replaced by an empty one so the
            // loop needs no null check.
            foreach (var header in headers ?? new Dictionary<string, string>()) {
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            // One start time is shared by the analytics start and end reports and by both error
            // reports.
            var startTime = DateTime.UtcNow;
            var analytics = new AnalyticsEvent();
            analytics.ReportStartRequest(startTime, baseUrl, this.sdk.BuildId, opts.endpoint, method, url);
            // Static counter shared across all instances, raised before sending, so failed
            // requests are counted too.
            DalvaTecBase.GlobalRequestCount++;

            // Registered with the sdk only for the time of this call; the finally block removes it
            // on every outcome.
            var cancellation = new CancellationTokenSource();
            this.sdk.AddCancellationToken(cancellation);
            HttpResponseMessage response;
            string body;
            try {
                response = await this.sdk.client.SendAsync(request, cancellation);
                body = await response.Content.ReadAsStringAsync();
            } catch (OperationCanceledException) when (this.sdk.IsOffline()) {
                throw new OfflineApiException(method, opts.endpoint, true);
            } catch (HttpRequestException e) {
                // Transport failures count as errors; after HandleApiError the bare throw rethrows
                // the original exception with its stack trace.
                DalvaTecBase.GlobalErrorCount++;
                ApiException.HandleApiError(startTime, opts.endpoint, method, url, DalvaTecBase.GlobalThrottleCount, DalvaTecBase.GlobalRetryCount, opts.requestBody, exception: e);
                throw;
            } finally {
                this.sdk.RemoveCancellationToken(cancellation);
            }

            var status = (int)response.StatusCode;
            // A non-success status counts as an error, and a 429 also raises the throttle count
            // before HandleApiError gets the body and status.
            if (!response.IsSuccessStatusCode) {
                DalvaTecBase.GlobalErrorCount++;
                if (status == 429) DalvaTecBase.GlobalThrottleCount++;
                ApiException.HandleApiError(startTime, opts.endpoint, method, url, DalvaTecBase.GlobalThrottleCount, DalvaTecBase.GlobalRetryCount, opts.requestBody, body, statusCode: status);
            }

            // Reached only when no exception was thrown above, so failed sends are reported
            // through HandleApiError instead.
            analytics.ReportEndRequest(startTime, url, method, DalvaTecBase.GlobalRetryCount, DalvaTecBase.GlobalThrottleCount, status);
            return body;
        }

        /// <summary>
        /// Order matters: login and empty-body checks run before parsing, then the data and errors
        /// check; a response that has errors but no data passes that check and returns null.
        /// </summary>
        private T[] ReadData<T>(string body, string endpoint, string method) where T : IResultDatum {
            this.ThrowMissingResponseBody(body, endpoint, method);
            var response = this.Deserialize<T>(body);
            this.ThrowDeserializationFailure(response, endpoint, method);
            return response.data;
        }

        /// <summary>
        /// Reads a response body as <typeparamref name="TResult"/>: an array of data, or the first datum.
        /// </summary>
        protected TResult ReadDataAs<TResult>(string body, string endpoint, string method) {
            var isArray = typeof(TResult).IsArray;
            // For example, TResult Foo[] gives datum type Foo, and TResult Foo gives Foo itself.
            var datumType = isArray ? typeof(TResult).GetElementType() : typeof(TResult);
            // ReadData is generic, so it is closed over the datum type by reflection;
            // MakeGenericMethod throws ArgumentException when that type does not implement
            // IResultDatum, and DoNotWrapExceptions lets ReadData's own exceptions surface instead
            // of TargetInvocationException.
            var data = (Array)typeof(MethodsBase).GetMethod(nameof(ReadData), BindingFlags.Instance | BindingFlags.NonPublic)
                .MakeGenericMethod(datumType)
                .Invoke(this, BindingFlags.DoNotWrapExceptions, null, new object[] { body, endpoint, method }, null);
            if (isArray) return (TResult)(object)data;
            // For a single datum only the first element is kept; an empty array yields default,
            // which is null for reference types.
            return data.Length > 0 ? (TResult)data.GetValue(0) : default;
        }

        /// <summary>
        /// Sends a request to the backend and reads its data as <typeparamref name="TResult"/>: an array of data, or the first datum.
        /// </summary>
        protected async Task<TResult> ApiRequestAs<TResult>(ApiRequestOpts opts, bool assignBuildId = false) {
            var body = await this.SendApiRequest(opts, assignBuildId);
            return this.ReadDataAs<TResult>(body, opts.endpoint, opts.method.Method);
        }
        
        private async Task<T[]> ApiRequest<T>(
            HttpMethod method,
            string endpoint,
            Object requestBody,
            [Optional] QueryParameters query,
            [Optional] string versionEndpoint,
            bool assignBuildId=false
        ) where T : IResultDatum {
            // BaseUrl is left unset, so SendApiRequest falls back to the sdk's base URL or the
            // default.
            var opts = new ApiRequestOpts {
                method = method,
                endpoint = endpoint,
                requestBody = requestBody,
                query = query,
                versionEndpoint = versionEndpoint
            };
            return await this.ApiRequest<T>(opts, assignBuildId);
        }

        private async Task<T[]> ApiRequest<T>(
            HttpMethod method,
            string endpoint,
            [Optional] QueryParameters query
        ) where T : IResultDatum {
            // A null body means SendApiRequest attaches no content.
            return await this.ApiRequest<T>(method, endpoint, null, query);
        }

        protected Response<TData> Deserialize<TData>(string body) where TData : IResultDatum {
            // TypeNameHandling.All lets "$type" entries pick the concrete types, which is why
            // CheckTypeNames must vet the body first.
            var settings = new JsonSerializerSettings {
                TypeNameHandling = TypeNameHandling.All,
                ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
                ContractResolver = new ResultDatumContractResolver(typeof(TData)),
                Converters = new JsonConverter[] {
                    new StringEnumConverter()
                }
            };
            
            // A null or whitespace body skips the type check; otherwise a malformed body makes
            // JToken.Parse throw before deserialization starts.
            if (!string.IsNullOrWhiteSpace(body)) {
                CheckTypeNames(JToken.Parse(body), typeof(TData).Assembly);
            }
            
            return JsonConvert.DeserializeObject<Response<TData>>(body, settings);
        }

        /// <summary>
        /// Walks every descendant of the parsed tree; a bare primitive root has none. A "$type"
        /// whose value is not a string, names a type that cannot be resolved, or fails IsModelType
        /// stops the whole read.
        /// </summary>
        private static void CheckTypeNames(JToken token, Assembly home) {
            var tokens = (token as JContainer)?.Descendants() ?? Enumerable.Empty<JToken>();
            foreach (var property in tokens.OfType<JProperty>()) {
                if (property.Name != "$type") continue;
                var type = property.Value.Type == JTokenType.String ? Type.GetType((string)property.Value, false) : null;
                if (type == null || !IsModelType(type, home)) {
                    throw new JsonSerializationException($"Type {property.Value} is not allowed in a response.");
                }
            }
        }

        /// <summary>
        /// Arrays are judged by their element type, and closed generics by their definition and
        /// every argument. Types from the datum's assembly or this one pass; from the core library
        /// only value types, string and open generic definitions pass. For example List&lt;Foo&gt;,
        /// with Foo in the datum's assembly, passes, while object is rejected.
        /// </summary>
        private static bool IsModelType(Type type, Assembly home) {
            if (type.IsArray) return IsModelType(type.GetElementType(), home);
            if (type.IsGenericType && !type.IsGenericTypeDefinition) {
                return IsModelType(type.GetGenericTypeDefinition(), home)
                    && type.GetGenericArguments().All(a => IsModelType(a, home));
            }
            if (type.Assembly == home || type.Assembly == typeof(MethodsBase).Assembly) return true;
            return type.Assembly == typeof(object).Assembly
                && (type.IsValueType || type == typeof(string) || type.IsGenericTypeDefinition);
        }
        
        protected async Task<T[]> ApiRequestGet<T>(ApiRequestOpts opts)
            where T : IResultDatum {
            // Only the endpoint, query and version endpoint of the options are used; their method
            // and body are ignored.
            return await this.ApiRequestGet<T>(opts.endpoint, opts.query, opts.versionEndpoint);
        }
        
        protected async Task<T[]> ApiRequestGet<T>(
            string endpoint,
            [Optional] QueryParameters query,
            [Optional] string versionEndpoint
        ) where T : IResultDatum {
            // The query is appended to the endpoint here and is also passed on in the request
            // options.
            if (query != null) endpoint += query.Stringify();
            return await ApiRequest<T>(HttpMethod.Get, endpoint, query);
        }

        protected async Task<T[]> ApiRequestPost<T>(
            string endpoint,
            object requestBody,
            [Optional] QueryParameters query,
            bool assignBuildId=false
        ) where T : IResultDatum {
            if (query != null) endpoint += query.Stringify();
            // Same shape as the Get helper, but it carries a body and passes the build-id choice
            // through.
            return await this.ApiRequest<T>(HttpMethod.Post, endpoint, requestBody, query, null, assignBuildId);
        }

        protected async Task<T[]> ApiRequestPost<T>(ApiRequestOpts opts)
            where T : IResultDatum {
            // This overload always sends assignBuildId as false.
            return await this.ApiRequestPost<T>(opts.endpoint, opts.requestBody, opts.query);
        }

        protected async Task<T[]> ApiRequestPut<T>(
            string endpoint,
            object requestBody,
            [Optional] QueryParameters query,
            bool assignBuildId=false
        ) where T : IResultDatum {
            if (query != null) endpoint += query.Stringify();
            // Same as ApiRequestPost except for the PUT verb.
            return await this.ApiRequest<T>(HttpMethod.Put, endpoint, requestBody, query, null, assignBuildId);
        }
        
        protected async Task<T[]> ApiRequestDelete<T>(
            string endpoint,
            object requestBody,
            [Optional] QueryParameters query
        ) where T : IResultDatum {
            if (query != null) endpoint += query.Stringify();
            // Delete with a body; the overload below sends none.
            return await this.ApiRequest<T>(HttpMethod.Delete, endpoint, requestBody, query, null);
        }
        
        protected async Task<T[]> ApiRequestDelete<T>(
            string endpoint,
            [Optional] QueryParameters query
        ) where T : IResultDatum {
            if (query != null) endpoint += query.Stringify();
            return await this.ApiRequest<T>(HttpMethod.Delete, endpoint, query);
        }

        /// <summary>
        /// Bypasses the sdk entirely: no offline check, auth header, counters, analytics or status
        /// check; the body is returned whatever the status.
        /// </summary>
        protected async Task<string> ExternalApiRequest(
            string requestUri,
            ExternalApiRequestOpts opts)
        {
            // Gets its own client on each call, so the sdk's client settings and cancellation
            // tokens do not apply here.
            var httpClient = new HttpClient();
            var httpMethod = InferHttpMethod(opts);
            var requestMessage = new HttpRequestMessage(httpMethod, requestUri);
            if (opts.requestBody != null) {
                requestMessage.Content = new StringContent(JsonConvert.SerializeObject(opts.requestBody, JSON_SETTINGS), Encoding.UTF8, "application/json");
            }
            
            if (opts.headers != null) {
                foreach (var kvp in opts.headers) {
                    // Unlike TryAddWithoutValidation above, Headers.Add validates each name and
                    // value and throws for an invalid one or for a content header such as
                    // Content-Type.
                    requestMessage.Headers.Add(kvp.Key, kvp.Value);
                }
            }

            var responseMessage = await httpClient.SendAsync(requestMessage);
            return await responseMessage.Content.ReadAsStringAsync();
        }

        public MigrationBase FindMigrationByInVersion(int requestedVersion) {
            // Each Find method returns the first match in registration order, or null when none
            // matches.
            return this.migrations.Find(x => x.inVersion == requestedVersion);
        }
        
        public MigrationBase FindMigrationByOutVersion(int requestedVersion) {
            return this.migrations.Find(x => x.outVersion == requestedVersion);
        }

        public MigrationBase FindMigrationByInputType(Type t) {
            // IsAssignableFrom also matches subtypes: a migration whose input type is a base class
            // matches any type derived from it.
            return this.migrations.Find(x => x.inType.IsAssignableFrom(t));
        }
        
        public MigrationBase FindMigrationByOutputType(Type t) {
            return this.migrations.Find(x => x.outType.IsAssignableFrom(t));
        }

        public void RegisterMigration<TInfoIn, TInfoOut>(int outVersion, Func<TInfoIn, TInfoOut> migrator)
            where TInfoIn : class
            where TInfoOut : class {
            
            var inType = typeof(TInfoIn);
            var outType = typeof(TInfoOut);
            // A migration always advances one version; for example outVersion 3 gives inVersion 2.
            var inVersion = outVersion - 1;

            var migrationLink = new MigrationChainLink {
                inType = inType,
                outType = outType,
                inVersion = inVersion,
                outVersion = outVersion
            };

            var migration = new Migration<TInfoIn, TInfoOut>(migrationLink, migrator);
            // The list is added to first, so when the chain Add below throws for a duplicate input
            // type name, the migration stays in the list without a chain link.
            this.migrations.Add(migration);
            this.migrationChain.Add(inType.Name, migrationLink);
        }

        protected IModelBase<TInfo> Migrate<TInfo>(IModelBase<TInfo> datum) where TInfo : class {
            // Follows links by the info's type name until none is left. For example, with A→B and
            // B→C registered, info A is upgraded to B, then to C, and C, having no link, is
            // returned.
            IModelBase<TInfo> MigrateStep(IModelBase<TInfo> datum) {
                if (!this.migrationChain.TryGetValue(datum.info.GetType().Name, out var link)) return datum;
                var nextModel = datum.UpgradeModel(sdk, link.inVersion, this.migrations, link);
                // A failed upgrade ends the chain with null rather than the last good model.
                if (nextModel == null) return default;
                // A step that leaves the info type name unchanged returns the model from before
                // that step, which stops the recursion from looping.
                if (datum.info.GetType().Name == nextModel.info.GetType().Name) return datum;
                return MigrateStep(nextModel);
            }

            return MigrateStep(datum);
        }

        public IModelBase<TInfo>[] Migrate<TInfo>(IEnumerable<IModelBase<TInfo>> data) where TInfo : class {
            // Each datum is migrated on its own; data whose upgrade failed appear as null entries
            // in the array.
            return data.Select(x => this.Migrate(x)).ToArray();
        }

        /// <summary>
        /// Always throws; the request URI and body are attached only when given.
        /// </summary>
        protected void ThrowApiErrors(ApiError[] errors, string endpoint, string method, [Optional] string requestUri, [Optional] Object requestBody) {
            var exception = new ApiException(errors, endpoint, method);
            if (requestUri != null)  {
                exception.SetRequestUri(requestUri);
            }

            if (requestBody != null) {
                exception.SetRequestBody(requestBody);
            }

            throw exception;
        }

        /// <summary>
        /// Does nothing for a non-null item; when both are given, the ID message takes precedence
        /// over the realm message.
        /// </summary>
        protected void ThrowNotFound(Object item, string table, [Optional] string id, [Optional] string realmId) {
            if (item == null) {
                if (id != null) {
                    throw new NotFoundException($"{table} item with ID {id} not found.");
                }
                if (realmId != null) {
                    throw new NotFoundException($"{table} item not found in realm {realmId}");
                }
                throw new NotFoundException($"{table} item not found.");
            }
        }
        
        /// <summary>
        /// Checks only by exact, case-sensitive public property names, so fields do not count. For
        /// example, expecting Id and Name on a type with only Id throws "Expecting X to have
        /// Name.", where X is the type's name; a null item passes.
        /// </summary>
        protected void ThrowMissingFields(Object item, ICollection<string> expectedFields) {
            if (item == null) return;
            var type = item.GetType();
            var missingFields = new List<string>();
            foreach (var field in expectedFields) {
                if (type.GetProperty(field) == null) missingFields.Add(field);
            }

            if (missingFields.Count > 0) {
                throw new MissingFieldException($"Expecting {type.Name} to have {string.Join(", ", missingFields)}.");
            }
        }
        
        /// <summary>
        /// Stops at the first item with missing fields; a null collection passes.
        /// </summary>
        protected void ThrowMissingFields(IEnumerable<Object> items, ICollection<string> expectedFields) {
            if (items == null) return;
            foreach (var item in items) {
                ThrowMissingFields(item, expectedFields);
            }
        }
        
        protected void ThrowMissingResponseBody(string body, string endpoint, string method) {
            // The login check runs before the empty check, so a body that IsLoginRequired flags
            // raises LoginRequiredException instead of an empty-body error.
            if (DalvaTec.IsLoginRequired(body, endpoint))
                throw new LoginRequiredException(body);
            // Only null or empty counts as missing here; a whitespace-only body goes on to
            // Deserialize.
            if (string.IsNullOrEmpty(body)) {
                var req = new BadRequestState(endpoint, method);
                // The failed request is recorded in the sdk's error list and the error screen is
                // shown before throwing.
                sdk.ApiErrors.Add(req, null);
                sdk.ShowErrorScreen(body);
                throw new MissingResponseBodyException($"{endpoint} {method} responded with an empty body.");
            }
        }
        
        protected void ThrowDeserializationFailure<T>(Response<T> response, string endpoint, string method) where T : IResultDatum {
            // Fails only when both data and errors are null; an errors-only response passes so its
            // errors can be handled by the caller.
            if (response.data == null && response.errors == null) {
                var req = new BadRequestState(endpoint, method);
                sdk.ApiErrors.Add(req, null);
                sdk.ShowErrorScreen("");
                throw new DeserializationFailureException(
                    $"Could not deserialize {endpoint} {method} response to {typeof(T).Name}");
            }
        }
        
        protected void ThrowRealmBackupNotFound(object[] data, string realmId, int slotNumber) {
            // Treats an empty result as a missing backup for that realm and slot.
            if (data.Length == 0) {
                throw new NotFoundException($"Realm backup not found for realm: {realmId}, slot: {slotNumber}");
            }
        }
        
        public async Task UploadToS3(string body, string httpMethod) {
            
            // In the editor, the asset map is regenerated before the lookup so that it includes
            // the current assets; the MIME type comes from the entry whose hash matches the body,
            // falling back to application/json.
            if (sdk.IsEditor) {
                sdk.EditorSettings.RegenerateAssetMap();
                var sha256 = ComputeSha256Hash(body);
                var mimeType = sdk.EditorSettings.AssetMap.FirstOrDefault(x => x.Sha256 == sha256)?.MimeType ?? "application/json";
                sdk.HttpClient.AdditionalHeaders.Add("Asset-Upload-Mime-Type", mimeType);
                await sdk.HttpClient.MakeRequest<RawResultDatum>(
                    ApiHelper.GetHttpMethodFromString(httpMethod),
                    body
                );
                return;
            }
            
            // Outside the editor, the body is wrapped as the request body of a spawnpoint prop and
            // saved through SaveEntireDatumToS3.
            var spawnpointProp = new SaveDatumSpawnpointRawResult.SpawnpointObjectProp() {RequestBody = body};   
            await "test".SaveEntireDatumToS3(sdk, JsonConvert.SerializeObject(spawnpointProp, JSON_SETTINGS), AssetIndexType.SpawnpointObject);
        }

        public static string AlphabetizeAndStringify(string body) {
            // JObject.Parse throws when the root is not a JSON object; the output is compact, with
            // no whitespace.
            var orderedObject = OrderProperties(JObject.Parse(body));
            return orderedObject.ToString(Formatting.None);
        }
        
        public static SnapshotInfoData DeserializeSnapshotInfo(string body) {
            return JsonConvert.DeserializeObject<SnapshotInfoData>(body, JSON_SETTINGS);
        }
        
        public static string ExtractErrorMessage(string error) {
            // Returns the last non-empty line, split on this platform's newline; for example
            // "Failed\nDetail" on a "\n" platform gives "Detail". A string with no non-empty lines
            // makes Last throw InvalidOperationException.
            return error.Split(new[] {Environment.NewLine}, StringSplitOptions.RemoveEmptyEntries).Last();
        }
        
        public static JObject OrderProperties(JObject obj) {
            // Properties are ordered by name with ConfigSortComparer.
            var orderedProperties = obj.Properties()
                .OrderBy(p => p.Name, new ConfigSortComparer())
                .ToArray();

            var result = new JObject();

            // Add the sorted properties to the new JObject
            foreach (var property in orderedProperties) {
                result.Add(
                    property.Name, 
                    property.Value is JObject subobj && subobj.HasValues 
                        ? OrderProperties(subobj) 
                        : property.Value
                );
            }

            return result;
        }

        public void ValidateSha256Checksum(string stringJson, string expectedSha256) {
            // Checksums are checked only when the log level includes VerifyChecksum; otherwise
            // nothing is hashed.
            if (!this.sdk.MoonSdkLogLevel.HasFlag(SdkLogLevel.VerifyChecksum)) return;
            var sha256 = ComputeSha256Hash(stringJson);
            
            var hasMatchingSha256 = sha256 == expectedSha256;
            if (hasMatchingSha256) {
                return;
            }
            
            // The asset id is looked up by the expected hash, with -1 when unknown; the message
            // includes the whole JSON.
            var assetId = this.sdk.AssetMap.TryGetValue(expectedSha256, out var registryAssetId) ? registryAssetId : -1;
            throw new ChecksumMismatchException($"Checksum mismatch. Expected {expectedSha256} {assetId} but got {sha256}.\nJSON: {stringJson}");
        }

        public string AddBuildId(string json) {
            var buildId = this.sdk.LocalDataIndex.BuildInfo.BuildId;
            // A build id of 0 means none, and the JSON is returned untouched.
            if (buildId == 0) return json;
            var jobj = JObject.Parse(json);
            var networkRequestSettingClass = jobj["Content"]?["ClassName"].Value<string>() == InfoType.NetworkRequestSetting.ToString();
            var metadataClass = jobj["Metadata"]?["ClassName"].Value<string>() == InfoType.Metadata.ToString();
            // In either case the id is written into Content.BuildId; a JSON that matches neither
            // case is returned as the original string, keeping its formatting.
            if (networkRequestSettingClass || metadataClass) {
                jobj["Content"]["BuildId"] = buildId;
                return jobj.ToString(Formatting.None);
            }

            return json;
        }

        public void ApplyBinaryInfoFlags(QueryParameters opts, out bool shouldRemoveBinaryInfo) {
            // Three outcomes. In the editor, unless default binary info is excluded without Raw in
            // the mask, the mask is sent as it is. Otherwise a mask with Raw is widened and kept,
            // and the property itself changes for later calls. Otherwise Full and Uncompressed are
            // sent and the caller is told to remove the binary info. The ! does not guard against
            // null: opts must be non-null in the first and last cases.
            var rawBinaryInfoMask = BinaryInfoMask.HasFlag(BinaryInfo.Raw);
            // Outside the editor ShouldAppendRaw is false, so this is false whatever the options
            // are.
            var shouldAppendRaw = ShouldAppendRaw() && (!this.sdk.ClientOptions.ExcludeDefaultBinaryInfo || rawBinaryInfoMask);

            if (shouldAppendRaw) {
                opts!.BinaryInfo = BinaryInfoMask;
                shouldRemoveBinaryInfo = false;
            } else if (rawBinaryInfoMask) {
                BinaryInfoMask |= BinaryInfo.Full | BinaryInfo.Uncompressed | BinaryInfo.Raw;
                if (opts != null) opts.BinaryInfo = BinaryInfoMask;
                shouldRemoveBinaryInfo = false;
            }
            else {
                opts!.BinaryInfo = BinaryInfo.Full | BinaryInfo.Uncompressed;
                shouldRemoveBinaryInfo = true;
            }
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of the string.
        /// </summary>
        public static string ComputeSha256Hash(string value) => ComputeSha256Hash(Encoding.UTF8.GetBytes(value));

        public static string ComputeSha256Hash(byte[] value) {
            var hash = System.Security.Cryptography.SHA256.HashData(value);
            // Gives 64 lowercase hex characters, the form ValidateSha256Checksum compares with and
            // uses as the asset map key.
            return Convert.ToHexString(hash).ToLowerInvariant();
        }

        protected HttpMethod InferHttpMethod(ExternalApiRequestOpts opts) {
            // An explicit method wins, then PUT for an S3 upload, then POST when there is a body,
            // else GET.
            if (opts.method != null) return opts.method;
            if (opts.isS3Upload) return HttpMethod.Put;
            return opts.requestBody != null ? HttpMethod.Post : HttpMethod.Get;
        }

        /// <summary>
        /// The editor always asks for the raw binary info.
        /// </summary>
        protected bool ShouldAppendRaw() => this.sdk.IsEditor;

        /// <summary>
        /// The build id is skipped only when all three hold: the SkipBuildPackaged feature is set,
        /// client options exist, and the environment is Packaged. Clearing any one of them lets it
        /// be set.
        /// </summary>
        public bool ShouldSetBuildId() => !this.sdk.MoonSdkFeature.HasFlag(SdkFeature.SkipBuildPackaged) || this.sdk.ClientOptions == null || this.sdk.ClientOptions.Environment != ClientEnvironment.Packaged;
    }
}
