// Part of the SmartFox client replacement: SFSLitJson.JsonData, wrapping LitJson's JsonData (same casts).
namespace SFSLitJson
{
    /// <summary>
    /// Gives read access only, unlike LitJson's JsonData, which also has indexer setters, IsObject
    /// and IsArray checks, and ToJson.
    /// </summary>
    public class JsonData
    {
        private readonly LitJson.JsonData data;

        internal JsonData(LitJson.JsonData data)
        {
            this.data = data;
        }

        public int Count
        {
            get { return data.Count; }
        }

        public JsonData this[string propName]
        {
            get { return Wrap(data[propName]); }
        }

        public JsonData this[int index]
        {
            get { return Wrap(data[index]); }
        }

        private static JsonData Wrap(LitJson.JsonData value)
        {
            return value == null ? null : new JsonData(value);
        }

        public static explicit operator int(JsonData value)
        {
            return (int)value.data;
        }

        public static explicit operator double(JsonData value)
        {
            return (double)value.data;
        }

        public static explicit operator bool(JsonData value)
        {
            return (bool)value.data;
        }

        public static explicit operator string(JsonData value)
        {
            return (string)value.data;
        }
    }
}
