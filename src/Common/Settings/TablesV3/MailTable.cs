/*
 * Returns mail strings in a chosen language from a table fetched from TableManager under
 * '#mail#string_mail' and cached on first access. The one-argument Get takes its language from the
 * LoginData held by GameDatasManager. The Msg property instead picks its column from
 * TableManager.Language.
 */
namespace Common.Settings.TablesV3
{
    public class MailTable : Engine.TableV3.ITable
    {
        private StringMailTable _stringMail;

        Engine.TableV3.ITableRow Engine.TableV3.ITable.this[int id]
        {
            get { return Engine.TableV3.NullableRow.Instance; }
        }

        void Engine.TableV3.ITable.AddRow(object row)
        {
            throw new System.NotSupportedException();
        }

        bool Engine.TableV3.ITable.ContainsRow(int id)
        {
            throw new System.NotSupportedException();
        }

        public StringMailTable StringMail { get { return _stringMail ?? (_stringMail = (StringMailTable)Engine.TableV3.TableManager.GetTable(@"#mail#string_mail")); } }

        public class StringMailTable : Engine.TableV3.TableBase<StringMailTable.Row>
        {
            /// <summary>
            /// The language comes from the stored LoginData on every call, so a change there
            /// affects the next lookup.
            /// </summary>
            public string Get(int id)
            {
                return Get(Engine.GameDatas.GameDatasManager.Get<Common.Data.LoginData>().Language, id);
            }

            public string Get(Language language, int id)
            {
                switch (language)
                {
                    // Only three languages map to columns; MsgCh is never returned here. Any other
                    // language value yields the literal "Unknown".
                    case Language.zn_tw:
                        return this[id].MsgZnTw;
                    case Language.en:
                        return this[id].MsgEn;
                    case Language.zn_ch:
                        return this[id].MsgZnCh;
                    default:
                        return "Unknown";
                }
            }

            public class Row : Engine.TableV3.TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public string MsgCh { get; set; }
                [JsonName(2)] public string MsgEn { get; set; }
                [JsonName(3)] public string MsgZnTw { get; set; }
                [JsonName(4)] public string MsgZnCh { get; set; }
                
                /// <summary>
                /// Builds the column name "msg_" plus TableManager.Language and reads it through
                /// the row's string indexer.
                /// </summary>
                public string Msg { get { return (string)this["msg_" + Engine.TableV3.TableManager.Language]; } }
            }
        }
    }
}
