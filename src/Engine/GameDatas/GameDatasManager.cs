/*
 * Keeps one instance per registered data type, built by reflection through each type's public
 * parameterless constructor and looked up by its exact type. Initialize must run before Get or
 * Clear, since both read the static dictionary that Initialize creates. Clear asks every instance
 * to clear itself but keeps the instances registered.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Engine.GameDatas
{
    /// <summary>
    /// 遊戲資訊資料清單
    /// </summary>
    public class GameDatasManager
    {
        /// <summary>
        /// 所有資料
        /// </summary>
        private static Dictionary<Type, IGameDatas> _datas;

        /// <summary>
        /// 初始化所有資料, 外部必須將所有資料Type傳入做初始化
        /// </summary>
        public static void Initialize(params Type[] dataTypes)
        {
            // A new dictionary replaces any earlier one, so calling Initialize again drops every
            // instance created before.
            _datas = new Dictionary<Type, IGameDatas>();

            // 迴圈檢查建構式
            foreach (Type dataType in dataTypes)
            {
                // Null entries in the argument list are skipped instead of failing.
                if(dataType!=null)
                {
                    ConstructorInfo constructorInfo = null;
                    
                    // Interfaces, structs and abstract classes are rejected here, before any
                    // constructor lookup.
                    if (!dataType.IsClass || dataType.IsAbstract)
                    {
                        throw new InvalidOperationException("註冊[" + dataType.Name + "]必須是class定義的類別");
                    }

                    if (!typeof(IGameDatas).IsAssignableFrom(dataType))
                    {
                        throw new InvalidOperationException("註冊[" + dataType.Name + "]必須實作[IGameDatas]介面");
                    }

                    DebugEx.Log("GameDatasManager建構: ", dataType);
                    // Only a public constructor with no parameters is found, so a type whose only
                    // constructors take arguments fails the check below.
                    constructorInfo = dataType.GetConstructor(Type.EmptyTypes);
                    if (constructorInfo == null)
                    {
                        throw new InvalidOperationException("註冊[" + dataType.Name + "]必須有建構式");
                    }
                    
                    // 建立ConstructorInfo檢查就不需要用Active
                    // 註2:EmptyTypes等同於(object[])new Type[] { }的寫法，但是一般建議使用EmptyTypes，可以節省從記憶體中抓出實體的時間
                    _datas.Add(dataType, (IGameDatas)constructorInfo.Invoke(null));
                }
            }
        }

        /// <summary>
        /// 取得資料物件
        /// </summary>
        public static T Get<T>() where T : Engine.GameDatas.IGameDatas
        {
            Type key = typeof(T);

            // The key is the exact generic type, so asking for a base class or the interface does
            // not find a registered subclass; before Initialize _datas is null and this throws
            // NullReferenceException.
            if (_datas.ContainsKey(key))
            {
                return (T)_datas[key];
            }
            throw new NotSupportedException("沒有對應的資料: " + key.Name);
        }

        public static void Clear()
        {
            // The entries stay in the dictionary after their Clear runs, so Get still returns the
            // same instances afterwards.
            foreach (var key in _datas)
            {
                DebugEx.Log("GameDatasManager清除: ", key.Value.GetType());
                key.Value.Clear();
            }
        }
    }
}
