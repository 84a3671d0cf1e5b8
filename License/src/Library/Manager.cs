using System;
using System.Text.Json;
using System.Threading.Tasks;
using License.Library.Exceptions;
using License.Requests;
using License.Responses;
using Microsoft.Win32;

namespace License.Library;

/// <summary>
/// The licence of one software. A licence is only ever taken from the server's validation; the
/// registry keeps it for the next start.
/// </summary>
public class Manager
{
    private const string LizenzValue = "Lizenz";
    private readonly APIClient _client;

    public static RegistryKey RegistryBase { get; } = Registry.CurrentUser.CreateSubKey(@"Software\License");

    public string Name { get; }
    public string HardwareId { get; }

    /// <summary>
    /// Null while no licence is held.
    /// </summary>
    public Lizenz Lizenz { get; private set; }

    public Manager(string name, string serverAddress)
    {
        Name = name;
        HardwareId = SystemInfo.GetSystemInfo(name);
        _client = new APIClient(serverAddress);
        Lizenz = UseKey(key => key.GetValue(LizenzValue) is string json ? JsonSerializer.Deserialize<Lizenz>(json) : null);
    }

    public Task ActivateAsync(ActivateRequest request) => ObtainAsync("activate", request, request.CustomerActivationName, request.License);

    /// <summary>
    /// Unlocks the demo licence (type 4) that is held already.
    /// </summary>
    public Task DemoAsync(BaseRequest request) => ObtainAsync("demo", request, Lizenz?.CustomerName, Lizenz?.Key);

    public Task RegisterAsync(RegisterRequest request) => ObtainAsync("register", request, request.CustomerName, string.Empty);

    public async Task DeactivateAsync()
    {
        if (Lizenz is null)
        {
            throw new InvalidOperationException("Es ist keine Lizenz aktiviert.");
        }
        await _client.PostAsync<ApiResponse>("deactivate", new ActivateRequest { HardwareId = HardwareId, CustomerActivationName = Lizenz.CustomerName, License = Lizenz.Key });
        Lizenz = UseKey<Lizenz>(key =>
        {
            key.DeleteValue(LizenzValue, false);
            return null;
        });
    }

    /// <summary>
    /// Posts the request to path, then validates with its fields and the reply's licence type,
    /// and keeps and stores the licence that the validation returns.
    /// </summary>
    private async Task ObtainAsync(string path, BaseRequest request, string customerActivationName, string license)
    {
        var response = await _client.PostAsync<ActivateResponse>(path, request);
        var lizenz = await _client.PostAsync<Lizenz>("validate", new ValidateRequest
        {
            SoftwareId = request.SoftwareId,
            HardwareId = request.HardwareId,
            Version = request.Version,
            CustomerActivationName = customerActivationName,
            License = license,
            LicenseTypeId = response.LicenseTypeId
        });
        Lizenz = UseKey(key =>
        {
            key.SetValue(LizenzValue, JsonSerializer.Serialize(lizenz));
            return lizenz;
        });
    }

    /// <summary>
    /// Runs action on this software's key under RegistryBase; any failure becomes a RegistryException.
    /// </summary>
    private T UseKey<T>(Func<RegistryKey, T> action)
    {
        try
        {
            using var key = RegistryBase.CreateSubKey(Name);
            return action(key);
        }
        catch (Exception x)
        {
            throw new RegistryException($"Die Lizenz von {Name} konnte in der Registry nicht gelesen oder geschrieben werden.", x);
        }
    }
}
