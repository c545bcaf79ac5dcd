using System.Threading.Tasks;
using WebService.Contracts.Models;

namespace WebService.Contracts.Services
{
    /// <summary>
    /// Reads package facts from APK bytes.
    /// </summary>
    public interface IApkService
    {
        Task<ApkInfo> GetApkInfoAsync(byte[] apkData);
    }
}
