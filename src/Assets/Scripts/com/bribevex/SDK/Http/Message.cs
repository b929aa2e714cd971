/*
 * Pairs the request type string with the raw response bytes, so a consumer can tell which request
 * a buffered reply answers.
 */
namespace com.bribevex.SDK.Http
{
    /// <summary>
    /// 服务器回复的一条消息：Type 为请求路径（如 "redPackInfo"、"PHONE_INIT"），Payload 为回复内容
    /// </summary>
    public class Message
    {
        public string Type;

        public byte[] Payload;

        public Message(string type, byte[] payload)
        {
            Type = type;
            Payload = payload;
        }
    }
}
