// Part of the SmartFox client replacement: SFSLitJson.JsonMapper, handing on to the LitJson package.
namespace SFSLitJson
{
    public class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            return new JsonData(LitJson.JsonMapper.ToObject(json));
        }
    }
}
