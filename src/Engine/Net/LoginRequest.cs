/*
 * Builds rid-0 requests whose packet data is a prebuilt Json array [command, arguments] held in
 * SingleValue, so no properties of the class itself are serialized. Each static factory fixes the
 * command string and the order of the arguments. The reply lands in the inherited Status and
 * Result.
 */
using System.Collections.Generic;

namespace Engine.Net
{
    public class LoginRequest : BaseRequest
    {
        public override int Rid => 0;

        public LoginRequest(Json input)
        {
            SingleValue = input;
        }

        public static LoginRequest Create(DevicePlatform gamePlatform, LoginPlatform loginPlatform, string token = "")
        {
            Json jsonData = new Json();
            jsonData.IsArray = true;

            Json input = new Json();
            input.IsArray = true;
            // Enums are sent as their integer values; for example, Create(p, l, "t") gives data
            // ["create", [(int)p, (int)l, "t"]].
            input[0] = (int)gamePlatform;
            input[1] = (int)loginPlatform;
            input[2] = token;

            jsonData[0] = "create";
            jsonData[1] = input;

            return new LoginRequest(jsonData);
        }

        /// <summary>
        /// Logintoken and Login send identical argument arrays [account, password, ver,
        /// (int)gamePlatform] and differ only in the command string.
        /// </summary>
        public static LoginRequest Logintoken(string account, string password, string ver, DevicePlatform gamePlatform)
        {
            Json jsonData = new Json();
            jsonData.IsArray = true;

            Json input = new Json();
            input.IsArray = true;
            input[0] = account;
            input[1] = password;
            input[2] = ver;
            input[3] = (int)gamePlatform;

            jsonData[0] = "logintoken";
            jsonData[1] = input;

            return new LoginRequest(jsonData);
        }

        public static LoginRequest Login(string account, string password, string ver, DevicePlatform gamePlatform)
        {
            Json jsonData = new Json();
            jsonData.IsArray = true;

            Json input = new Json();
            input.IsArray = true;
            input[0] = account;
            input[1] = password;
            input[2] = ver;
            input[3] = (int)gamePlatform;

            jsonData[0] = "login";
            jsonData[1] = input;

            return new LoginRequest(jsonData);
        }

        /// <summary>
        /// Register puts the platform first, before account and password, while the two login
        /// commands put it last.
        /// </summary>
        public static LoginRequest Register(DevicePlatform gamePlatform, string account, string password)
        {
            Json jsonData = new Json();
            jsonData.IsArray = true;

            Json input = new Json();
            input.IsArray = true;
            input[0] = (int)gamePlatform;
            input[1] = account;
            input[2] = password;

            jsonData[0] = "register";
            jsonData[1] = input;

            return new LoginRequest(jsonData);
        }

        /// <summary>
        /// Sends only account and password, under the command getbackreg.
        /// </summary>
        public static LoginRequest GetBackRegister(string account, string password)
        {
            Json jsonData = new Json();
            jsonData.IsArray = true;

            Json input = new Json();
            input.IsArray = true;
            input[0] = account;
            input[1] = password;

            jsonData[0] = "getbackreg";
            jsonData[1] = input;

            return new LoginRequest(jsonData);
        }

        /// <summary>
        /// Returns a fake reply whose status comes from RandomEx.GetInt(0, 10) and whose data holds
        /// only the rid, which is 0 here.
        /// </summary>
        public override Json GetDebugData()
        {
            Json json = new Json();
            json["status"] = RandomEx.GetInt(0, 10);
            json["data"] = new Dictionary<string, object>
        {
            {"rid", Rid}
        };

            return json;
        }
    }
}
