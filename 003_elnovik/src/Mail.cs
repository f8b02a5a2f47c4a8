using System;
using System.Collections.Generic;
using cslib;
using cslib.LitJson;
using LitJson;
using elnovik.excel;

namespace elnovik
{

    /// <summary>
    /// 邮件数据结构
    /// </summary>
    public class Mail
    {

        public uint id;
        public Type type;
        public uint from;
        public uint to;
        public string title;
        public Content content = new Content();

        public System.DateTime time = System.DateTime.Now;

        /// <summary>
        /// 邮件类型
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// 系统邮件
            /// </summary>
            system = 0,
            /// <summary>
            /// 好友邮件
            /// </summary>
            friend = 1,
            /// <summary>
            /// 战报邮件
            /// </summary>
            battle = 2,
            /// <summary>
            /// 聊天邮件
            /// </summary>
            chat = 3,
            /// <summary>
            /// 总数
            /// </summary>
            _Count = 4,
        };

        public enum TextFrom
        {
            text = 1,
            textlib = 2
        }

        public enum RewardType
        {
            none = 0,
            hero = 1,
            vip = 2,
            material = 3
        }

        /// <summary>
        /// Keys of the mail messages after S2CMail.Mode (key 0): a content message carries the
        /// MAIL_* keys, a request result GROUP_TYPE and SENT_COUNT.
        /// </summary>
        public enum ParameterCode
        {
            MAIL_ID = 1,
            MAIL_TYPE = 2,
            MAIL_SENDER = 3,
            MAIL_RECEIVER = 4,
            MAIL_TITLE = 5,
            MAIL_TEXT = 6,
            MAIL_TIME = 7,
            GROUP_TYPE = 1,
            SENT_COUNT = 2,
        }

        /// <summary>
        /// Content类型
        /// </summary>
        public class Content
        {
            /// <summary>
            /// 加载字符串
            /// </summary>
            private string _data;

            /// <summary>
            /// 修改标准
            /// </summary>
            private bool modified = false;

            /// <summary>
            /// 数据
            /// </summary>
            public string data
            {
                get
                {
                    ///如果有修改，则重新生成JSON字符串
                    if (modified)
                    {
                        // The JSON is rebuilt lazily, only on the first read after an indexer
                        // write, so repeated reads between edits reuse the cached string.
                        _data = JsonMapper.ToJson(content);
                        modified = false;
                    }

                    return _data;
                }

                set
                {
                    // Assigning raw text clears the dirty flag, so earlier unsaved indexer writes
                    // are dropped in favour of the new string.
                    _data = value;
                    modified = false;

                    // A null string leaves the previous dictionary in place, so the indexer keeps
                    // returning the old values while data reads back null.
                    if (_data != null)
                    {
                        content = JsonMapper.ToObject<Dictionary<string, object>>(_data);
                    }
                }
            }

            /// <summary>
            /// 格式：{key:value}
            /// </summary>
            private Dictionary<string, object> content = new Dictionary<string, object>();


            /// <summary>
            /// 取值
            /// </summary>
            /// <param name="key">关键字</param>
            public object this[string key]
            {
                get
                {
                    object result;
                    // A missing key yields null instead of throwing, so callers cannot tell an
                    // absent key from a stored null.
                    return content.TryGetValue(key, out result) ? result : null;
                }

                set
                {
                    // Any write, even one storing the same value, marks the content dirty and
                    // forces a re-serialise on the next read of data.
                    content[key] = value;
                    modified = true;
                }
            }

        };

    }
}
