// Stand-in for Unity (not rebuilt): the audio device, storage (PlayerPrefs, JsonUtility) and the
// Android activity. The Android activity is a stand-in for the phone's app shell and its ad
// service: it writes each call, reports each ad as shown a frame later with the message its Java
// side sends through UnitySendMessage, answers default values, and Quit ends the program.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public class AudioClip : Object { }

    // Writes each clip it plays to the output as "sound: NAME".
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Loop;
        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying turns true only for a looping clip and stays false after a clip played
            // once, whereas in Unity it stays true until the clip finishes.
            isPlaying = m_Clip != null && m_Loop;
            if (m_Clip != null) Engine.Print("sound: " + m_Clip.name);
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) Engine.Print("sound: " + clip.name);
        }
    }

    // Kept in a file in Application.persistentDataPath.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> s_Values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values == null)
                    s_Values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                return s_Values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    // Over public fields, as Unity's: no properties, no [NonSerialized] fields.
    public static class JsonUtility
    {
        /// <summary>
        /// Only public fields are included, so private fields marked SerializeField are left out
        /// here, while Unity's JsonUtility writes and reads them too.
        /// </summary>
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    info =>
                    {
                        foreach (JsonPropertyInfo p in info.Properties.ToList())
                            if (!(p.AttributeProvider is FieldInfo f) || f.IsDefined(typeof(System.NonSerializedAttribute)))
                                info.Properties.Remove(p);
                    }
                }
            }
        };

        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), s_Options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, s_Options); }
    }

    public class AndroidJavaObject
    {
        static readonly Dictionary<string, string[]> s_AdReplies = new Dictionary<string, string[]>
        {
            { "PlayAd", new[] { "AndroidInterface", "OnAdPlayed" } },
            { "PlayRewardVideo", new[] { "AdManager", "OnRewardVideoPlayed" } },
            { "PlayBanner", new[] { "AdManager", "OnBannerPlayed" } },
            { "PlayNative1", new[] { "AdManager", "OnNative1Played" } },
            { "PlayNative2", new[] { "AdManager", "OnNative2Played" } },
            { "CloseNative2", new[] { "AdManager", "OnNative2Closed" } },
        };

        public void Call(string methodName, params object[] args)
        {
            Engine.Print("android: " + methodName);
            if (s_AdReplies.TryGetValue(methodName, out string[] reply)) Engine.SendLater(reply[0], reply[1]);
            if (methodName == "Quit") Engine.QuitRequested = true;
        }

        /// <summary>
        /// Answers default(T), null for a string or 0 for an int, where the real call returns what
        /// the Java method gives back.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Engine.Print("android: " + methodName);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        // The only static the game asks for is the current activity.
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() { return new T(); }
    }
}

// Stand-in for Unity IAP (billing, not rebuilt): it answers unpaid. Initialize hands the listener a
// store controller with the products added; the store gives no price and nothing is ever bought.
namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IExtensionProvider { }

    public interface IStoreController { ProductCollection products { get; } }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
    }

    public class ProductMetadata { public string localizedPriceString { get { return ""; } } }

    public class Product
    {
        public string id { get; internal set; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
    }

    public class ProductCollection
    {
        internal readonly List<Product> m_Products = new List<Product>();
        public Product WithID(string id) { return m_Products.FirstOrDefault(p => p.id == id); }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection m_Products = new ProductCollection();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_Products.m_Products.Add(new Product { id = id });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        sealed class Store : IStoreController, IExtensionProvider { public ProductCollection products { get; set; } }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { products = builder.m_Products };
            listener.OnInitialized(store, store);
        }
    }
}
