// Stand-in for WeChat's mini-program login service (a sign-in service, not reachable here): it turns a
// login code into an openid, the same openid for the same code; an empty or unknown-format code gets
// none.
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Volo.Abp.DependencyInjection;

namespace WeChat.MiniProgram;

public class WeChatMiniProgramClient : ITransientDependency
{
    public Task<string> GetOpenIdAsync(string code)
    {
        if (string.IsNullOrEmpty(code) || !Regex.IsMatch(code, "^[A-Za-z0-9_-]{1,128}$"))
        {
            return Task.FromResult<string>(null);
        }
        var hash = SHA256.HashData(Encoding.UTF8.GetBytes(code));
        return Task.FromResult("o" + Convert.ToBase64String(hash)[..27].Replace('+', '-').Replace('/', '_'));
    }
}
