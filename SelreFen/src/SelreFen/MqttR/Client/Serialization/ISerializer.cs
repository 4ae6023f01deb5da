using System;

namespace SelreFen.MqttR.Client.Serialization
{
    /// <summary>
    /// Interface for serialization implementations.
    /// </summary>
    public interface ISerializer
    {
        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="elements"></param>
        /// <returns></returns>
        byte[] Serialize(params object[] elements);

        /// <summary>
        /// 序列化
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="instance"></param>
        /// <returns></returns>
        byte[] Serialize<T>(T instance);

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="bytes"></param>
        /// <returns></returns>
        T Deserialize<T>(byte[] bytes);

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="elementTypes"></param>
        /// <returns></returns>
        object[] Deserialize(byte[] bytes, Type[] elementTypes);


    }
}
