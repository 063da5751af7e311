// CRM 卡服务（/ncard/v1）的替身服务器：真实 CRM 无法获得，按插件的调用写成。
// 账号与卡数据取自程序目录下的 crmdata.json，token 只在进程内有效。
// 启动：dotnet run --project stubs/CrmServer -- --urls http://127.0.0.1:5080
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

const string OkCode = "96960";
CrmData data = JsonSerializer.Deserialize<CrmData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "crmdata.json")), new JsonSerializerOptions(JsonSerializerDefaults.Web));
ConcurrentDictionary<string, DateTime> tokens = new ConcurrentDictionary<string, DateTime>();

WebApplication app = WebApplication.CreateBuilder(args).Build();

//登录：返回新token
app.MapPost("/ncard/v1/login", (HttpRequest request) =>
{
    if (request.Query["username"] != data.Account.Username || request.Query["password"] != data.Account.Password)
    {
        return Results.Json(new { retCode = new { code = "401", message = "用户名或密码错误" } });
    }
    string token = Guid.NewGuid().ToString("N");
    tokens[token] = DateTime.Now;
    return Results.Json(new { retCode = new { code = OkCode, message = "OK" }, token });
});

//按磁道查询储值卡
app.MapPost("/ncard/v1/ext/goodscard/query/byMagBar", (HttpRequest request) =>
{
    if (!tokens.ContainsKey(request.Headers["X-Auth-Token"].ToString()))
    {
        return Results.Json(new { retCode = new { code = "403", message = "token无效，请重新登录" } });
    }
    Card card = data.Cards.FirstOrDefault(c => c.MagBar == request.Query["magBar"]);
    if (card == null)
    {
        return Results.Json(new { retCode = new { code = "404", message = "卡不存在：" + request.Query["magBar"] } });
    }
    return Results.Json(new { retCode = new { code = OkCode, message = "OK" }, card.CardNum, card.State, card.Balance, card.CardTypeCode, card.CardTypeName, card.Media, card.CardFunction });
});

app.Run();

record Account(string Username, string Password);
record Card(string MagBar, string CardNum, string State, double Balance, string CardTypeCode, string CardTypeName, string Media, string CardFunction);
record CrmData(Account Account, List<Card> Cards);
