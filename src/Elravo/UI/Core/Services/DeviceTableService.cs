/*
 * Answers model-specific questions for the UI from fixed, hard-coded tables of scanner and printer
 * model names: whether a model is supported at all, whether it supports status monitoring, and
 * whether individual scan and print features apply. Two full-name tables prefixed with "Brother "
 * are merged into one lookup set by the constructor, and Supports and SupportsMonitoring do exact,
 * case-insensitive lookups in them after adding the prefix when it is absent. The feature methods
 * instead test whether the given name contains any entry of a smaller family set of short names,
 * ignoring case, so a longer name such as "Brother ADS-1800W" still matches "ADS-1800W". All
 * tables are fixed at type initialization and only read afterwards. No call order is needed beyond
 * construction.
 */
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Log;
using System.Collections.Generic;
using System.Linq;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// Each method takes the model name as supplied by the caller and compares it against the
    /// tables below. Apart from the constructor, no method changes state, so results depend only on
    /// the argument and, in Supports, on one application setting.
    /// </summary>
    public class DeviceTableService : IDeviceTableService
    {
        /// <summary>
        /// Full names of models that are supported and also get status monitoring, matched exactly
        /// but ignoring case. Entries ending in " series" only match a name that carries the same
        /// suffix, because lookups here are whole-string. For example, "Brother HL-L2310D series"
        /// matches but "Brother HL-L2310D" does not.
        /// </summary>
        private static readonly HashSet<string> DeviceTableWithMonitoring = new System.Collections.Generic.HashSet<string>(System.StringComparer.OrdinalIgnoreCase)
        { "Brother DCP-7090"
        , "Brother DCP-7095D"
        , "Brother DCP-7190DN"
        , "Brother DCP-7195DW"
        , "Brother DCP-B7500D series"
        , "Brother DCP-B7520DW series"
        , "Brother DCP-B7530DN series"
        , "Brother DCP-B7535DW series"
        , "Brother DCP-L2510D series"
        , "Brother DCP-L2530DW series"
        , "Brother DCP-L2535D series"
        , "Brother DCP-L2535DW series"
        , "Brother DCP-L2537DW"
        , "Brother DCP-L2550DN series"
        , "Brother DCP-L2550DW series"
        , "Brother DCP-L2551DN series"
        , "Brother DCP-L2570DW series"
        , "Brother FAX-L2710DN"
        , "Brother HL-L2390DW"
        , "Brother HL-L2395DW series"
        , "Brother MFC-7390"
        , "Brother MFC-7490D"
        , "Brother MFC-7890DN"
        , "Brother MFC-7895DW"
        , "Brother MFC-B7700D"
        , "Brother MFC-B7700DW series"
        , "Brother MFC-B7715DW series"
        , "Brother MFC-B7720DN"
        , "Brother MFC-L2690DW"
        , "Brother MFC-L2710DN series"
        , "Brother MFC-L2710DW series"
        , "Brother MFC-L2713DW"
        , "Brother MFC-L2715D series"
        , "Brother MFC-L2715DW series"
        , "Brother MFC-L2717DW"
        , "Brother MFC-L2730DN"
        , "Brother MFC-L2730DW series"
        , "Brother MFC-L2750DW series"
        , "Brother MFC-L2770DW series"
        , "Brother DCP-7090DW"
        , "Brother DCP-7190DW"
        , "Brother MFC-B7710DN"
        , "Brother MFC-L2759DW"
        , "Brother HL-2290"
        , "Brother HL-2295D"
        , "Brother HL-2590DN"
        , "Brother HL-2595DW"
        , "Brother HL-B2000D series"
        , "Brother HL-B2050DN series"
        , "Brother HL-B2080DW series"
        , "Brother HL-L2310D series"
        , "Brother HL-L2325DW"
        , "Brother HL-L2330D series"
        , "Brother HL-L2335D series"
        , "Brother HL-L2350DW series"
        , "Brother HL-L2357DW"
        , "Brother HL-L2370DN series"
        , "Brother HL-L2370DW series"
        , "Brother HL-L2375DW series"
        , "Brother HL-L2385DW series"
        , "Brother HL-L2379DW"
        , "Brother HL-L3210CW series"
        , "Brother HL-L3230CDN series"
        , "Brother HL-L3230CDW series"
        , "Brother HL-L3270CDW series"
        , "Brother HL-3160CDW"
        , "Brother HL-3190CDW"
        , "Brother DCP-L3510CDW series"
        , "Brother DCP-L3550CDW series"
        , "Brother DCP-L3551CDW series"
        , "Brother DCP-9030CDN"
        , "Brother MFC-L3710CW series"
        , "Brother MFC-L3730CDN series"
        , "Brother MFC-L3735CDN series"
        , "Brother MFC-L3745CDW series"
        , "Brother MFC-L3750CDW series"
        , "Brother MFC-L3770CDW series"
        , "Brother MFC-9150CDN"
        , "Brother MFC-9350CDW"
        , "Brother HL-L3290CDW series"
        , "Brother DCP-T220"
        , "Brother DCP-T226"
        , "Brother DCP-T420W"
        , "Brother DCP-T520W"
        , "Brother DCP-T720DW"
        , "Brother DCP-T820DW"
        , "Brother MFC-T920DW"
        , "Brother DCP-T225"
        , "Brother DCP-T425W"
        , "Brother DCP-T525W"
        , "Brother DCP-T725DW"
        , "Brother DCP-T825DW"
        , "Brother MFC-T925DW"
        , "Brother DCP-T428W"
        , "Brother DCP-T426W"
        , "Brother MFC-J1010DW"
        , "Brother MFC-J1012DW"
        , "Brother DCP-J1050DW"
        , "Brother DCP-J526N"
        , "Brother MFC-J739DN"
        , "Brother DCP-J1140DW"
        , "Brother MFC-J1110DW"
        , "Brother MFC-J1170DW"
        , "Brother DCP-J914N"
        , "Brother DCP-J926N"
        , "Brother MFC-J904N"
        , "Brother MFC-J939DN"
        , "Brother MFC-J4335DW"
        , "Brother MFC-J4340DW"
        , "Brother MFC-J4345DW"
        , "Brother MFC-J4535DW"
        , "Brother MFC-J4540DW"
        , "Brother MFC-J4740DW"
        , "Brother MFC-J4440DW"
        , "Brother DCP-J4140N"
        , "Brother MFC-J4440N"
        , "Brother MFC-J4540N"
        , "Brother MFC-J4940DN"
        , "Brother MFC-J1205W"
        , "Brother MFC-J1215W"
        , "Brother DCP-J1200W"
        , "Brother DCP-J1200N"
        , "Brother MFC-EX630 series"
        , "Brother MFC-EX670 series"
        , "Brother MFC-L9610CDN series"
        , "Brother MFC-L9630CDN series"
        , "Brother MFC-L9670CDN series"
        , "Brother HL-EX470 series"
        , "Brother HL-L9410CDN series"
        , "Brother HL-L9430CDN series"
        , "Brother HL-L9470CDN series"
        , "Brother MFC-J7700CDW"
        , "Brother MFC-J6959DW"
        , "Brother MFC-J5800CDW"
        , "Brother MFC-J7600CDW"
        , "Brother MFC-J7500CDW"
        , "Brother MFC-J7300CDW"
        , "Brother MFC-J7100CDW"
        , "Brother HL-J6010DW"
        , "Brother MFC-J6957DW"
        , "Brother MFC-J6955DW"
        , "Brother MFC-J6555DW"
        , "Brother MFC-J3940DW"
        , "Brother MFC-J6940DW"
        , "Brother MFC-J6740DW"
        , "Brother MFC-J3540DW"
        , "Brother MFC-J6540DW"
        , "Brother MFC-J5955DW"
        , "Brother MFC-J5855DW"
        , "Brother MFC-J5740DW"
        , "Brother MFC-J2340DW"
        , "Brother MFC-J5345DW"
        , "Brother MFC-J5340DW"
        , "Brother HL-J7010CDW"
        , "Brother MFC-J2740DW"
        , "Brother MFC-L3768CDW"
        , "Brother DCP-L3568CDW"
        , "Brother DCP-L3528CDW"
        , "Brother MFC-L3755CDW series"
        , "Brother MFC-L8390CDW series"
        , "Brother MFC-L3780CDW series"
        , "Brother MFC-L8340CDW series"
        , "Brother MFC-L3760CDW series"
        , "Brother MFC-L3740CDW series"
        , "Brother MFC-L3720CDW series"
        , "Brother DCP-L3560CDW series"
        , "Brother DCP-L3520CDW series"
        , "Brother HL-L3300CDW series"
        , "Brother HL-L3288CDW"
        , "Brother HL-L3228CDW"
        , "Brother HL-L8240CDW series"
        , "Brother HL-L3295CDW series"
        , "Brother HL-L8230CDW series"
        , "Brother HL-L3280CDW series"
        , "Brother HL-L3240CDW series"
        , "Brother HL-L3220CDW series"
        , "Brother HL-L3220CW series"
        , "Brother DCP-L3515CDW series"
        , "Brother DCP-L3555CDW series"
        , "Brother HL-L3215CW series"
        , "Brother DCP-L5512DN"
        , "Brother MFC-L5728DW"
        , "Brother MFC-L5718DN"
        , "Brother MFC-EX915DW series"
        , "Brother MFC-EX910 series"
        , "Brother MFC-L6810DW series"
        , "Brother MFC-L6820DW series"
        , "Brother MFC-L5710DW series"
        , "Brother MFC-L5717DW"
        , "Brother MFC-L5715DW"
        , "Brother DCP-L5518DN"
        , "Brother DCP-L5610DN series"
        , "Brother DCP-L5510DW series"
        , "Brother DCP-L5510DN series"
        , "Brother DCP-L5662DN"
        , "Brother MFC-L5912DW"
        , "Brother MFC-L6912DW"
        , "Brother DCP-L5660DN series"
        , "Brother MFC-L6915DW series"
        , "Brother MFC-L6910DN series"
        , "Brother MFC-L6710DW series"
        , "Brother MFC-L6720DW series"
        , "Brother MFC-L5915DW series"
        , "Brother MFC-L5710DN series"
        , "Brother HL-L5212DN"
        , "Brother HL-L5212DW"
        , "Brother HL-L6412DW"
        , "Brother HL-L6418DW"
        , "Brother HL-L5228DW"
        , "Brother HL-L5218DN"
        , "Brother HL-EX415DW series"
        , "Brother HL-L6310DW series"
        , "Brother HL-L5210DN series"
        , "Brother HL-L6410DN series"
        , "Brother HL-L6415DW series"
        , "Brother HL-L6210DW series"
        , "Brother HL-L6217DW"
        , "Brother HL-L5210DW series"
        , "Brother HL-L5215DW"
        , "Brother DCP-L5512DW"
        , "Brother HL-L6415DN"
        , "Brother MFC-L6915DN"
        , "Brother DCP-J1800DW"
        , "Brother DCP-J1800N"
        , "Brother DCP-J1700DW"
        , "Brother DCP-C421W"
        , "Brother DCP-J528N"
        , "Brother DCP-J915N"
        , "Brother DCP-J928N"
        , "Brother MFC-J905N"
        , "Brother DCP-J1203N"
        , "Brother DCP-J4143N"
        , "Brother MFC-J4443N"
        , "Brother MFC-J4543N"
        , "Brother MFC-J1800DW"
        , "Brother DCP-C1210N"
        , "Brother HL-B2100D"
        , "Brother HL-B2150W"
        , "Brother HL-B2158W"
        , "Brother HL-B2180DW"
        , "Brother HL-B2181DW"
        , "Brother HL-B2188DW"
        , "Brother HL-L2400D"
        , "Brother HL-L2400DW"
        , "Brother HL-L2400DWE"
        , "Brother HL-L2402D"
        , "Brother HL-L2405W"
        , "Brother HL-L2420DW"
        , "Brother HL-L2440DW"
        , "Brother HL-L2442DW"
        , "Brother HL-L2445DW"
        , "Brother HL-L2447DW"
        , "Brother HL-L2460DN"
        , "Brother HL-L2460DW"
        , "Brother HL-L2460DWXL"
        , "Brother HL-L2461DN"
        , "Brother HL-L2461DW"
        , "Brother HL-L2865DW"
        , "Brother DCP-B7548W"
        , "Brother DCP-B7558W"
        , "Brother DCP-B7578DW"
        , "Brother DCP-B7600D"
        , "Brother DCP-B7608W"
        , "Brother DCP-B7620DW"
        , "Brother DCP-B7628DW"
        , "Brother DCP-B7638DN"
        , "Brother DCP-B7640DW"
        , "Brother DCP-B7648DW"
        , "Brother DCP-B7650DW"
        , "Brother DCP-B7658DW"
        , "Brother DCP-L2508DW"
        , "Brother DCP-L2518DW"
        , "Brother DCP-L2548DW"
        , "Brother DCP-L2600D"
        , "Brother DCP-L2600DW"
        , "Brother DCP-L2605DW"
        , "Brother DCP-L2620DW"
        , "Brother DCP-L2622DW"
        , "Brother DCP-L2625DW"
        , "Brother DCP-L2627DW"
        , "Brother DCP-L2627DWE"
        , "Brother DCP-L2627DWXL"
        , "Brother DCP-L2628DW"
        , "Brother DCP-L2640DW"
        , "Brother DCP-L2640DN"
        , "Brother DCP-L2647DW"
        , "Brother DCP-L2648DW"
        , "Brother DCP-L2660DW"
        , "Brother DCP-L2665DW"
        , "Brother DCP-L2680DW"
        , "Brother FAX-L2800DW"
        , "Brother HL-L2464DW"
        , "Brother HL-L2465DW"
        , "Brother HL-L2480DW"
        , "Brother MFC-B7800DN"
        , "Brother MFC-B7810DW"
        , "Brother MFC-B7811DW"
        , "Brother MFC-L2760DW"
        , "Brother MFC-L2800DW"
        , "Brother MFC-L2802DN"
        , "Brother MFC-L2802DW"
        , "Brother MFC-L2805DW"
        , "Brother MFC-L2806DW"
        , "Brother MFC-L2807DW"
        , "Brother MFC-L2820DW"
        , "Brother MFC-L2820DWXL"
        , "Brother MFC-L2827DW"
        , "Brother MFC-L2827DWXL"
        , "Brother MFC-L2835DW"
        , "Brother MFC-L2860DW"
        , "Brother MFC-L2860DWE"
        , "Brother MFC-L2861DW"
        , "Brother MFC-L2862DW"
        , "Brother MFC-L2880DW"
        , "Brother MFC-L2880DWXL"
        , "Brother MFC-L2885DW"
        , "Brother MFC-L2886DW"
        , "Brother MFC-L2900DW"
        , "Brother MFC-L2900DWXL"
        , "Brother MFC-L2920DW"
        , "Brother MFC-L2922DW"
        , "Brother MFC-L2960DW"
        , "Brother MFC-L2980DW"
        , "Brother HL-L1222"
        , "Brother HL-L1228"
        , "Brother HL-L1230W"
        , "Brother HL-L1232W"
        , "Brother HL-L1238W"
        , "Brother HL-L1808W"
        , "Brother HL-10W"
        , "Brother HL-L1240W"
        , "Brother HL-L1242W"
        , "Brother HL-L1242WXL"
        , "Brother DCP-L1628"
        , "Brother DCP-L1638W"
        , "Brother DCP-L1630W"
        , "Brother DCP-L1632W"
        , "Brother DCP-L1848W"
        , "Brother DCP-11W"
        , "Brother DCP-L1640W"
        , "Brother DCP-L1642W"
        , "Brother DCP-L1642WXL"
        , "Brother DCP-L1660W"
        , "Brother DCP-L1652W"
        , "Brother DCP-T230"
        , "Brother DCP-T236"
        , "Brother DCP-T238"
        , "Brother DCP-T430W"
        , "Brother DCP-T435W"
        , "Brother DCP-T436W"
        , "Brother DCP-T439W"
        , "Brother DCP-T530DW"
        , "Brother DCP-T535DW"
        , "Brother DCP-T536DW"
        , "Brother DCP-T537DW"
        , "Brother DCP-T736DW"
        , "Brother DCP-T787DW"
        , "Brother DCP-T730DW"
        , "Brother DCP-T735DW"
        , "Brother DCP-T830DW"
        , "Brother DCP-T835DW"
        , "Brother MFC-T930DW"
        , "Brother MFC-T935DW"
        , "Brother MFC-J1260W"
        , "Brother DCP-J1260W"
        , "Brother DCP-J1310DW"
        , "Brother DCP-J1313DW"
        , "Brother MFC-J1360DW"
        , "Brother MFC-J1365DW"
        , "Brother MFC-J1355DW"
        , "Brother MFC-J1367DW"
        , "Brother DCP-J1360DW"
        , "Brother MFC-J1410DW"
        , "Brother DCP-J1460DW"
        , "Brother DCP-J529N"
        , "Brother DCP-J916N"
        , "Brother DCP-J929N"
        , "Brother MFC-J742DN"
        , "Brother MFC-J742DWN"
        , "Brother MFC-J908N"
        , "Brother MFC-J943DN"
        , "Brother MFC-J943DWN"
        , "Brother MFC-J4350DW"
        , "Brother MFC-J4355DW"
        , "Brother MFC-J4550DW"
        , "Brother MFC-J4555DW"
        , "Brother DCP-J4250N"
        , "Brother MFC-J4450N"
        , "Brother MFC-J4950DN"
        , "Brother DCP-T580DW"
        , "Brother DCP-T780DW"
        , "Brother MFC-J4557DW"
        , "Brother MFC-T780DW"
        , "Brother MFC-T580DW"
        , "Brother DCP-T583DW"
        , "Brother MFC-T980DW"
        , "Brother DCP-J1270N"
        , "Brother DCP-20W"
        , "Brother HL-L8430CDW"
        , "Brother HL-L8430CDWT"
        , "Brother HL-L8570CDW"
        , "Brother DCP-L8630CDW"
        , "Brother MFC-L8730CDW"
        , "Brother MFC-L8735CDW"
        , "Brother MFC-L8930CDW"
        , "Brother MFC-L8970CDW"
        , "Brother MFC-EX570"
        , "Brother MFC-EX575"
        , "Brother MFC-J3660DW"
        , "Brother MFC-J3960DW"
        , "Brother MFC-J6560DW"
        , "Brother MFC-J6760DW"
        , "Brother MFC-J6960DW"
        , "Brother MFC-J6975DW"
        , "Brother MFC-J6977DW"
        , "Brother MFC-J7110CDW"
        , "Brother DCP-J7205CDW"
        , "Brother MFC-J7210CDW"
        , "Brother MFC-J7310CDW"
        , "Brother MFC-J7510CDW"
        , "Brother MFC-J7610CDW"
        , "Brother HL-J5113DW"
        , "Brother HL-J5113N"
        , "Brother MFC-J5010DW"
        , "Brother MFC-J5010N"
        , "Brother MFC-J5013DW"
        , "Brother MFC-J5110DW"
        , "Brother MFC-J5115DW"
        , "Brother MFC-J5115N"
        , "Brother MFC-J5117DW"
        , "Brother MFC-J5114MDW"
        };
        /// <summary>
        /// Full names of models that are supported but get no status monitoring. This set is merged
        /// with DeviceTableWithMonitoring into _allDevice, so a name in either set passes Supports,
        /// while SupportsMonitoring reads only the other set.
        /// </summary>
        private static readonly HashSet<string> DeviceTableWithoutMonitoring = new System.Collections.Generic.HashSet<string>(System.StringComparer.OrdinalIgnoreCase)
        {
            "Brother ADS-2400N"
        , "Brother ADS-2800W"
        , "Brother ADS-3000N"
        , "Brother ADS-3600W"
        , "Brother DCP-L8410CDW series"
        , "Brother MFC-L8610CDW series"
        , "Brother MFC-L8690CDW series"
        , "Brother MFC-L8900CDW series"
        , "Brother MFC-L9570CDW series"
        , "Brother HL-L8260CDN series"
        , "Brother HL-L8260CDW series"
        , "Brother HL-L8360CDW series"
        , "Brother HL-L9310CDW series"
        , "Brother DCP-L5500D series"
        , "Brother DCP-L5500DN series"
        , "Brother DCP-L5502DN"
        , "Brother DCP-L5600DN series"
        , "Brother DCP-L5602DN"
        , "Brother DCP-L5650DN series"
        , "Brother DCP-L5652DN"
        , "Brother DCP-L6600DW series"
        , "Brother MFC-8530DN"
        , "Brother MFC-8535DN"
        , "Brother MFC-8540DN"
        , "Brother MFC-8550DN"
        , "Brother MFC-L5700DN series"
        , "Brother MFC-L5700DW series"
        , "Brother MFC-L5702DN"
        , "Brother MFC-L5702DW"
        , "Brother MFC-L5750DW series"
        , "Brother MFC-L5755DW series"
        , "Brother MFC-L5800DW series"
        , "Brother MFC-L5802DW"
        , "Brother MFC-L5850DW series"
        , "Brother MFC-L5900DW series"
        , "Brother MFC-L5902DW"
        , "Brother MFC-L6700DW series"
        , "Brother MFC-L6702DW"
        , "Brother MFC-L6750DW series"
        , "Brother MFC-L6800DW series"
        , "Brother MFC-L6900DW series"
        , "Brother MFC-L6902DW"
        , "Brother MFC-L5705DW"
        , "Brother HL-5580D"
        , "Brother HL-5585D"
        , "Brother HL-5590DN"
        , "Brother HL-5595DN"
        , "Brother HL-6480DN"
        , "Brother HL-L5000D series"
        , "Brother HL-L5100DN series"
        , "Brother HL-L5100DW series"
        , "Brother HL-L5102DN"
        , "Brother HL-L5102DW"
        , "Brother HL-L5150DN series"
        , "Brother HL-L5200DW series"
        , "Brother HL-L5202DW"
        , "Brother HL-L6200DW series"
        , "Brother HL-L6202DW"
        , "Brother HL-L6250DN series"
        , "Brother HL-L6250DW series"
        , "Brother HL-L6300DW series"
        , "Brother HL-L6400DW series"
        , "Brother HL-L6402DW"
        , "Brother HL-5595DNH"
        , "Brother DCP-J572DW"
        , "Brother DCP-J572N"
        , "Brother DCP-J772DW"
        , "Brother DCP-J774DW"
        , "Brother DCP-J972N"
        , "Brother DCP-J973N"
        , "Brother MFC-J491DW"
        , "Brother MFC-J497DW"
        , "Brother MFC-J690DW"
        , "Brother MFC-J890DW"
        , "Brother MFC-J893N"
        , "Brother MFC-J895DW"
        , "Brother MFC-J738DN"
        , "Brother MFC-J998DN"
        , "Brother MFC-J5330DW"
        , "Brother MFC-J5335DW"
        , "Brother MFC-J5730DW"
        , "Brother MFC-J5830DW"
        , "Brother MFC-J2330DW"
        , "Brother MFC-J2730DW"
        , "Brother MFC-J5930DW"
        , "Brother MFC-J6530DW"
        , "Brother MFC-J6535DW"
        , "Brother MFC-J6580CDW"
        , "Brother MFC-J6730DW"
        , "Brother MFC-J6930DW"
        , "Brother MFC-J6980CDW"
        , "Brother MFC-J3530DW"
        , "Brother MFC-J3930DW"
        , "Brother MFC-J6935DW"
        , "Brother MFC-J6995CDW"
        , "Brother MFC-J5845DW"
        , "Brother MFC-J5945DW"
        , "Brother MFC-J6545DW"
        , "Brother MFC-J6945DW"
        , "Brother MFC-J6947DW"
        , "Brother MFC-J6997CDW"
        , "Brother MFC-J6999CDW"
        , "Brother MFC-J6997CDW"
        , "Brother MFC-J6999CDW"
        , "Brother MFC-J5630CDW"
        , "Brother MFC-J6583CDW"
        , "Brother MFC-J6983CDW"
        , "Brother DCP-J1100DW"
        , "Brother DCP-J988N"
        , "Brother MFC-J1300DW"
        , "Brother MFC-J1500N"
        , "Brother MFC-J995DW"
        , "Brother MFC-J1605DN"
        , "Brother MFC-J805DW"
        , "Brother MFC-J815DW"
        , "Brother DCP-T310"
        , "Brother DCP-T510W"
        , "Brother DCP-T710W"
        , "Brother MFC-T810W"
        , "Brother MFC-T910DW"
        , "Brother DCP-J577N"
        , "Brother DCP-J978N"
        , "Brother MFC-J898N"
        , "Brother MFC-J5845DW"
        , "Brother MFC-J5945DW"
        , "Brother MFC-J6545DW"
        , "Brother MFC-J6945DW"
        , "Brother MFC-J6947DW"
        , "Brother MFC-J6997CDW"
        , "Brother MFC-J6999CDW"
        , "Brother HL-J6000DW"
        , "Brother HL-J6100DW"
        , "Brother HL-J6000CDW"
        , "Brother MFC-T4500DW"
        , "Brother HL-T4000DW"
        , "Brother ADS-2200"
        , "Brother ADS-2700W"
        , "Brother ADS-1200"
        , "Brother ADS-1250W"
        , "Brother ADS-1700W"
        , "Brother ADS-1190"
        , "Brother DCP-J582N"
        , "Brother DCP-J981N"
        , "Brother DCP-J982N"
        , "Brother MFC-J903N"
        , "Brother MDS-940DW"
        , "Brother DS-940DW"
        , "Brother DS-740D"
        , "Brother DS-640"
        , "Brother DS-635"
        , "Brother DCP-J587N"
        , "Brother DCP-J987N"
        , "Brother ADS-3100"
        , "Brother ADS-2200e"
        , "Brother ADS-4100"
        , "Brother ADS-3300W"
        , "Brother ADS-2700We"
        , "Brother ADS-4500W"
        , "Brother ADS-3350W"
        , "Brother ADS-2750W"
        , "Brother ADS-4550W"
        , "Brother ADS-4300N"
        , "Brother ADS-4700W"
        , "Brother ADS-4900W"
        , "Brother ADS-1300"
        , "Brother ADS-1305"
        , "Brother ADS-1350W"
        , "Brother ADS-1800W"
        , "Brother DS-635e"
        , "Brother DS-640e"
        , "Brother DS-740De"
        , "Brother DS-940DWe"
        , "Brother MDS-940DWe"
        };
        /// <summary>
        /// The prefix that Supports and SupportsMonitoring add to a bare model name so it can be
        /// compared with the full-name tables. It includes the trailing space, so "ADS-2200"
        /// becomes "Brother ADS-2200".
        /// </summary>
        private static readonly string prefix = "Brother ";

        /// <summary>
        /// Short model names for one scanner family. The set's own comparer is case-sensitive, but
        /// every method reads it through Any with a case-insensitive IndexOf, so any model name
        /// containing one of these entries, in any case, counts as a member. Several methods read
        /// this family: USB status, disabled carrier sheet mode, disabled continuous scan and
        /// carrier-sheet exclusivity.
        /// </summary>
        private static readonly HashSet<string> CDS2Models = new HashSet<string>
        {
            "ADS-1200",
            "ADS-1250W",
            "ADS-1700W",
            "ADS-1190",
        };

        /// <summary>
        /// Short names of a scanner family that only
        /// ShouldExclusiveCarrierSheetAndSpecifiedFucntion reads. Matching is by case-insensitive
        /// substring, like the other short-name sets.
        /// </summary>
        private static readonly HashSet<string> ADS2Models = new HashSet<string>
        {
            "ADS-2400N",
            "ADS-2800W",
            "ADS-3000N",
            "ADS-3600W"
        };

        /// <summary>
        /// Short names that SupportsPushScan rejects. Because matching is by substring, "ADS-2200"
        /// is also found inside "ADS-2200e" and "ADS-2700W" inside "ADS-2700We". SupportsPushScan
        /// therefore has to test the ADS4 set first so that those newer names still report true.
        /// </summary>
        private static readonly HashSet<string> ADS3Models = new HashSet<string>
        {
            "ADS-2200",
            "ADS-2700W"
        };

        /// <summary>
        /// Short names of a scanner family used for USB status and push scan, and exposed through
        /// IsADS4. The middle and high sets below hold names that are also in this set.
        /// </summary>
        private static readonly HashSet<string> ADS4Models = new HashSet<string>
        {
            "ADS-3100",
            "ADS-2200e",
            "ADS-4100",
            "ADS-3300W",
            "ADS-2700We",
            "ADS-4500W",
            "ADS-4300N",
            "ADS-4700W",
            "ADS-4900W",
            "ADS-3350W",
            "ADS-2750W",
            "ADS-4550W"
        };

        /// <summary>
        /// Subset of the ADS4 family that Is_ADS4_Middle reports on.
        /// </summary>
        private static readonly HashSet<string> ADS4MiddleModels = new HashSet<string>
        {
            "ADS-4300N",
            "ADS-4700W",
        };

        /// <summary>
        /// One-entry subset of the ADS4 family that Is_ADS4_High reports on.
        /// </summary>
        private static readonly HashSet<string> ADS4HighModels = new HashSet<string>
        {
            "ADS-4900W"
        };

        /// <summary>
        /// Full "Brother "-prefixed names compared ignoring case, in the same form as the two main
        /// tables. Unlike the short-name sets, its entries include the prefix, so a substring test
        /// against a bare model name would not find them.
        /// </summary>
        private static readonly HashSet<string> deviceTable_ELLe = new System.Collections.Generic.HashSet<string>(System.StringComparer.OrdinalIgnoreCase)
        {
            "Brother HL-B2100D",
            "Brother HL-B2150W",
            "Brother HL-B2158W",
            "Brother HL-B2180DW",
            "Brother HL-B2181DW",
            "Brother HL-B2188DW",
            "Brother HL-L2400D",
            "Brother HL-L2400DW",
            "Brother HL-L2400DWE",
            "Brother HL-L2402D",
            "Brother HL-L2405W",
            "Brother HL-L2420DW",
            "Brother HL-L2440DW",
            "Brother HL-L2442DW",
            "Brother HL-L2445DW",
            "Brother HL-L2447DW",
            "Brother HL-L2460DN",
            "Brother HL-L2460DW",
            "Brother HL-L2460DWXL",
            "Brother HL-L2461DN",
            "Brother HL-L2461DW",
            "Brother HL-L2865DW",
            "Brother DCP-B7548W",
            "Brother DCP-B7558W",
            "Brother DCP-B7578DW",
            "Brother DCP-B7600D",
            "Brother DCP-B7608W",
            "Brother DCP-B7620DW",
            "Brother DCP-B7628DW",
            "Brother DCP-B7638DN",
            "Brother DCP-B7640DW",
            "Brother DCP-B7648DW",
            "Brother DCP-B7650DW",
            "Brother DCP-B7658DW",
            "Brother DCP-L2508DW",
            "Brother DCP-L2518DW",
            "Brother DCP-L2548DW",
            "Brother DCP-L2600D",
            "Brother DCP-L2600DW",
            "Brother DCP-L2605DW",
            "Brother DCP-L2620DW",
            "Brother DCP-L2622DW",
            "Brother DCP-L2625DW",
            "Brother DCP-L2627DW",
            "Brother DCP-L2627DWE",
            "Brother DCP-L2627DWXL",
            "Brother DCP-L2628DW",
            "Brother DCP-L2640DW",
            "Brother DCP-L2640DN",
            "Brother DCP-L2648DW",
            "Brother DCP-L2660DW",
            "Brother DCP-L2665DW",
            "Brother DCP-L2680DW",
            "Brother FAX-L2800DW",
            "Brother HL-L2464DW",
            "Brother HL-L2465DW",
            "Brother HL-L2480DW",
            "Brother MFC-B7800DN",
            "Brother MFC-B7810DW",
            "Brother MFC-B7811DW",
            "Brother MFC-L2760DW",
            "Brother MFC-L2800DW",
            "Brother MFC-L2802DN",
            "Brother MFC-L2802DW",
            "Brother MFC-L2805DW",
            "Brother MFC-L2806DW",
            "Brother MFC-L2807DW",
            "Brother MFC-L2820DW",
            "Brother MFC-L2820DWXL",
            "Brother MFC-L2827DW",
            "Brother MFC-L2827DWXL",
            "Brother MFC-L2835DW",
            "Brother MFC-L2860DW",
            "Brother MFC-L2860DWE",
            "Brother MFC-L2861DW",
            "Brother MFC-L2862DW",
            "Brother MFC-L2880DW",
            "Brother MFC-L2880DWXL",
            "Brother MFC-L2885DW",
            "Brother MFC-L2886DW",
            "Brother MFC-L2900DW",
            "Brother MFC-L2900DWXL",
            "Brother MFC-L2920DW",
            "Brother MFC-L2922DW",
            "Brother MFC-L2960DW",
            "Brother MFC-L2980DW",
		};

        /// <summary>
        /// Short names that Is_FCL_FS matches by case-insensitive substring. A name such as
        /// "Brother MFC-L8390CDW series" matches through its "MFC-L8390CDW" entry.
        /// </summary>
        private static readonly HashSet<string> FCL_FS_Models = new HashSet<string>
        {
            "MFC-L3780CDW",
            "MFC-L8340CDW",
            "MFC-L8340CDW BA",
            "MFC-L8390CDW",
            "MFC-L8390CDW BA",
            "MFC-L8395CDW"
        };

        /// <summary>
        /// Short names that Is_ELLe_Pro matches by case-insensitive substring.
        /// </summary>
        private static readonly HashSet<string> ELLe_Pro_Models = new HashSet<string>
        {
            "DCP-B7650DW",
            "DCP-B7658DW",
            "MFC-L2920DW",
            "MFC-L2922DW",
            "MFC-L2960DW",
            "MFC-L2960DW BA",
            "MFC-L2980DW",
            "MFC-L2980DW BA"
        };

        /// <summary>
        /// Short names of a scanner family used by IsCds3, IsSupportPowerDelivery and
        /// SupportsGetUSBStatus. Its members that also appear in CDS3NoPushScanModels are refused
        /// push scan; "ADS-1800W" is not in that set, so it keeps push scan.
        /// </summary>
        private static readonly HashSet<string> CDS3Models = new HashSet<string>
        {
            "ADS-1300",
            "ADS-1305",
            "ADS-1350W",
            "ADS-1800W",
        };

        /// <summary>
        /// Members of the CDS3 family for which SupportsPushScan returns false.
        /// </summary>
        private static readonly HashSet<string> CDS3NoPushScanModels = new HashSet<string>
        {
            "ADS-1300",
            "ADS-1305",
            "ADS-1350W",
        };

        /// <summary>
        /// Short names of the "e" variants of the family in MDS3Models. Since "DS-640" is a
        /// substring of "DS-640e", a name like "Brother DS-640e" is already matched by MDS3Models
        /// before this set is consulted.
        /// </summary>
        private static readonly HashSet<string> MDS3eModels = new HashSet<string>
        {
            "MDS-940DWe",
            "DS-940DWe",
            "DS-740De",
            "DS-640e",
            "DS-635e"
        };

        /// <summary>
        /// Short names of a scanner family used for USB status, the embossed-card message and
        /// carrier-sheet exclusivity. Substring matching means "DS-940DW" is also found inside
        /// "MDS-940DW", so both names land in the same branches.
        /// </summary>
        private readonly HashSet<string> MDS3Models = new HashSet<string>
        {
            "MDS-940DW",
            "DS-940DW",
            "DS-740D",
            "DS-640",
            "DS-635"
        };

        /// <summary>
        /// Single-entry set read by Is_BHS21_Mono.
        /// </summary>
        private static readonly HashSet<string> BHS21MonoModels = new HashSet<string>
        {
            "MFC-J5114MDW"
        };

        /// <summary>
        /// Short names that SupportsA3AutoDuplexPrint accepts, matched as case-insensitive
        /// substrings of the given name.
        /// </summary>
        private static readonly HashSet<string> A3AutoDuplexPrintModels = new HashSet<string>
        {
            "MFC-J6530DW",
            "MFC-J6580CDW",
            "MFC-J6730DW",
            "MFC-J6930DW",
            "MFC-J6980CDW",
            "MFC-J3530DW",
            "MFC-J3930DW",
            "MFC-J6535DW",
            "MFC-J6935DW",
            "MFC-J6995CDW",
            "MFC-J6583CDW",
            "MFC-J6983CDW",
            "MFC-J6545DW",
            "MFC-J6945DW",
            "MFC-J6997CDW",
            "MFC-J6999CDW",
            "MFC-J6947DW",
            "HL-J6000DW",
            "HL-J6000CDW",
            "HL-J6100DW",
            "MFC-T4500DW",
            "HL-T4000DW",
            "MFC-J6540DW",
            "MFC-J3540DW",
            "MFC-J7100CDW",
            "MFC-J6740DW",
            "MFC-J6940DW",
            "MFC-J3940DW",
            "MFC-J7300CDW",
            "MFC-J6555DW",
            "MFC-J6955DW",
            "MFC-J7500CDW",
            "MFC-J6957DW",
            "MFC-J7600CDW",
            "MFC-J6959DW",
            "MFC-J7700CDW",
            "HL-J6010DW",
            "HL-J7010CDW",
            "MFC-J6560DW",
            "MFC-J6760DW",
            "MFC-J7110CDW",
            "MFC-J3660DW",
            "MFC-J6960DW",
            "MFC-J7310CDW",
            "MFC-J3960DW",
            "MFC-J6975DW",
            "MFC-J7510CDW",
            "MFC-J6977DW",
            "MFC-J7610CDW",
            "MFC-J7210CDW",
            "DCP-J7205CDW"
        };

        /// <summary>
        /// Short names for which ShouldShowA5Print returns true.
        /// </summary>
        private static readonly HashSet<string> A5PrintModels = new HashSet<string>
        {
            "DCP-J1800DW",
            "DCP-J1800N",
            "DCP-J1700DW",
            "MFC-J1800DW"
        };

        /// <summary>
        /// Short names for which ShouldShowHalfLetterPrint returns true. Its one entry is also in
        /// A5PrintModels, so that model reports both paper sizes.
        /// </summary>
        private static readonly HashSet<string> HalfLetterPrintModels = new HashSet<string>
        {
            "MFC-J1800DW"
        };

        /// <summary>
        /// Short names for which ShouldDisableLetterLegalMixMode returns true. The method reads
        /// only whether a name contains an entry, so the result is the same however often an entry
        /// is listed.
        /// </summary>
        private static readonly HashSet<string> AutoFixedScanModels = new HashSet<string>
        {
            "DCP-J572DW",
            "DCP-J572N",
            "DCP-J772DW",
            "DCP-J774DW",
            "DCP-J972N",
            "DCP-J973N",
            "MFC-J491DW",
            "MFC-J497DW",
            "MFC-J690DW",
            "MFC-J890DW",
            "MFC-J893N",
            "MFC-J895DW",
            "MFC-J738DN",
            "MFC-J998DN",
            "MFC-J5330DW",
            "MFC-J5335DW",
            "MFC-J5730DW",
            "MFC-J5830DW",
            "MFC-J2330DW",
            "MFC-J2730DW",
            "MFC-J5930DW",
            "MFC-J6530DW",
            "MFC-J6535DW",
            "MFC-J6580CDW",
            "MFC-J6730DW",
            "MFC-J6930DW",
            "MFC-J6980CDW",
            "MFC-J3530DW",
            "MFC-J3930DW",
            "MFC-J6935DW",
            "MFC-J6995CDW",
            "MFC-J5845DW",
            "MFC-J5945DW",
            "MFC-J6545DW",
            "MFC-J6945DW",
            "MFC-J6947DW",
            "MFC-J6997CDW",
            "MFC-J6999CDW",
            "MFC-J6997CDW",
            "MFC-J6999CDW",
            "MFC-J5630CDW",
            "MFC-J6583CDW",
            "MFC-J6983CDW",
            "DCP-J1100DW",
            "DCP-J988N",
            "MFC-J1300DW",
            "MFC-J1500N",
            "MFC-J995DW",
            "MFC-J1605DN",
            "MFC-J805DW",
            "MFC-J815DW",
            "DCP-T310",
            "DCP-T510W",
            "DCP-T710W",
            "MFC-T810W",
            "MFC-T910DW",
            "DCP-J577N",
            "DCP-J978N",
            "MFC-J898N",
            "MFC-J5845DW",
            "MFC-J5945DW",
            "MFC-J6545DW",
            "MFC-J6945DW",
            "MFC-J6947DW",
            "MFC-J6997CDW",
            "MFC-J6999CDW",
            "MFC-T4500DW",
            "DCP-J582N",
            "DCP-J981N",
            "DCP-J982N",
            "MFC-J903N",
            "DCP-T220",
            "DCP-T226",
            "DCP-T420W",
            "DCP-T520W",
            "DCP-T720DW",
            "DCP-T820DW",
            "MFC-T920DW",
            "DCP-T225",
            "DCP-T425W",
            "DCP-T525W",
            "DCP-T725DW",
            "DCP-T825DW",
            "MFC-T925DW",
            "DCP-T428W",
            "DCP-T426W",
            "DCP-J587N",
            "DCP-J987N",
            "DCP-C421W"
        };

        /// <summary>
        /// Union of both full-name tables, built once per instance in the constructor. It uses a
        /// case-insensitive comparer so that Supports ignores letter case in the lookup itself.
        /// </summary>
        private readonly HashSet<string> _allDevice = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Fills _allDevice. Supports reads only this set, so a model added to either full-name
        /// table is supported without further changes.
        /// </summary>
        public DeviceTableService()
        {
            _allDevice.UnionWith(DeviceTableWithoutMonitoring);
            _allDevice.UnionWith(DeviceTableWithMonitoring);
        }

        /// <summary>
        /// Returns whether a model is in either full-name table, or true for every name when the
        /// application allows selecting any device. With that setting on, modelName is never read,
        /// so even null returns true. Otherwise modelName must be non-null, because StartsWith is
        /// called on it.
        /// </summary>
        public bool Supports(string modelName)
        {
            // This setting overrides the tables entirely. It is read on each call, so a change
            // takes effect on the next call rather than at construction.
            if (ApplicationService.Instance.FeatureCustomizeSetting.CanSelectAllDevice)
            {
                return true;
            }

            // StartsWith here is case-sensitive, while the set lookup is not. "HL-L2400D" becomes
            // "Brother HL-L2400D" and is found. "brother hl-l2400d" does not start with the exact
            // prefix, so it is looked up as "Brother brother hl-l2400d" and is not found.
            return modelName.StartsWith(prefix)
                ? _allDevice.Contains(modelName)
                : _allDevice.Contains(prefix + modelName);
        }

        /// <summary>
        /// Returns whether a model is in the monitoring table, using the same prefix handling and
        /// exact, case-insensitive lookup as Supports. There is no setting override here, so a
        /// device accepted only through CanSelectAllDevice still reports false unless its name is
        /// in that table. modelName must be non-null.
        /// </summary>
        public bool SupportsMonitoring(string modelName)
        {
            // Logs the name that was received at verbose-debug level before the lookup, which
            // shows the exact string that failed to match when a model is unexpectedly reported as
            // unmonitored.
            LogOutput.LogWriteAsync(LogLevel.VerboseDebug, "modelName: " + modelName);
            // For example, "ADS-2800W" becomes "Brother ADS-2800W", which is in the table without
            // monitoring and not in this one, so the result is false.
            return modelName.StartsWith(prefix)
                ? DeviceTableWithMonitoring.Contains(modelName)
                : DeviceTableWithMonitoring.Contains(prefix + modelName);
        }

        /// <summary>
        /// Returns true when the name contains an entry of any of five scanner families, checked in
        /// turn; any other name, including every printer name, returns false. The order of the
        /// checks does not change the result, because each match returns true. modelName must be
        /// non-null, since IndexOf is called on it for the first entry tested.
        /// </summary>
        public bool SupportsGetUSBStatus(string modelName)
        {
            // Each check is a case-insensitive substring test, so "Brother ADS-1250W" matches the
            // entry "ADS-1250W".
            if (CDS2Models.Any(e => modelName.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0))
            {
                return true;
            }
            // Also catches "e" variants such as "DS-740De", because "DS-740D" is a substring of
            // it.
            if (MDS3Models.Any(e => modelName.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0))
            {
                return true;
            }
            if (ADS4Models.Any(e => modelName.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0))
            {
                return true;
            }
            if (CDS3Models.Any(e => modelName.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0))
            {
                return true;
            }
            // Reached only for names that none of the earlier families matched.
            if (MDS3eModels.Any(e => modelName.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Push scan is allowed by default; only the ADS3 names and the three CDS3 names in
        /// CDS3NoPushScanModels are refused. Any other name returns true, including unknown and
        /// printer names. modelName must be non-null.
        /// </summary>
        public bool SupportsPushScan(string modelName)
        {
            // This check must come first. "ADS-2200e" and "ADS-2700We" contain the ADS3 entries
            // "ADS-2200" and "ADS-2700W", so without it they would fall into the rejecting branch
            // below. With it, "Brother ADS-2200e" returns true, while "Brother ADS-2200" is not
            // matched by any ADS4 entry and reaches the next check.
            if (IsADS4(modelName))
            {
                return true;
            }
            // Reached only by names outside the ADS4 set. For example, "Brother ADS-2700W" matches
            // here and returns false.
            if (ADS3Models.Any(e => modelName.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0))
            {
                return false;
            }
            // For example, "ADS-1305" returns false here, while "ADS-1800W", which is also in the
            // CDS3 family, passes through and returns true.
            if (CDS3NoPushScanModels.Any(e => modelName.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true only for names containing a CDS2 entry. Null input returns false instead of
        /// throwing.
        /// </summary>
        public bool ShouldDisableCarrieSheetMode(string modelName)
        {
            if(modelName == null)
            {
                return false;
            }
            // Case-insensitive substring test, so "brother ads-1190" also matches.
            if (CDS2Models.Any(e => modelName.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true for names containing an entry of either the MDS3 family or its "e"
        /// variants; otherwise false.
        /// </summary>
        public bool ShouldDisplayEmbossedCardMessage(string modelName)
        {
            // The null-conditional call yields a null int for a null name, and comparing null with
            // 0 is false. So null input returns false from both checks without an explicit guard.
            if (MDS3Models.Any(e => modelName?.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0))
            {
                return true;
            }
            if (MDS3eModels.Any(e => modelName?.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Decides from the device's reported panel type, and for colour panels also from its model
        /// name, whether the two-in-one scan option is turned off for push scan. A null capability
        /// makes the switch value null, which hits default and returns false.
        /// </summary>
        public bool ShouldDisableTwoinoneScanForPushScan(DeviceInfoCapability deviceInfoCapability)
        {
            // Model names that, combined with a colour panel, disable the option. The list is
            // created again on each call and is read only by the colour branch.
            List<string> specifiedModel = new List<string>
            {
                "ADS-1200",
                "ADS-1250W",
                "ADS-1190",
                "ADS-2200",
                "MDS-940DW",
                "DS-940DW",
                "DS-740D",
                "DS-640",
                "DS-635",
                "ADS-2400N",
                "ADS-3100",
                "ADS-2200e",
                "ADS-4100",
                "ADS-4300N",
                "ADS-1300",
                "ADS-1305",
                "ADS-1350W"
            };

            // Mono panels return false and ADF panels return true without looking at the model
            // name. Any other panel value also returns false.
            switch (deviceInfoCapability?.PanelType)
            {
                // Here ModelName must be non-null. Both sides are upper-cased, so the test is a
                // case-insensitive substring test, the same in effect as the IndexOf checks
                // elsewhere. For example, "Brother DS-640" matches "DS-640" and returns true,
                // while "Brother ADS-1800W" matches no entry and returns false.
                case DeviceInfoCapability.Types.PanelType.Color:
                    foreach (var model in specifiedModel)
                    {
                        if (deviceInfoCapability.ModelName.ToUpper().Contains(model.ToUpper()))
                        {
                            return true;
                        }
                    }
                    return false;
                case DeviceInfoCapability.Types.PanelType.Mono:
                    return false;
                // ADF-type panels always disable the option, whatever the model name.
                case DeviceInfoCapability.Types.PanelType.Adf:
                    return true;
                // Panel values without a case of their own leave the switch and return false
                // below.
                default: break;
            }
            return false;
        }

        /// <summary>
        /// Returns true only for names containing a CDS2 entry, the same family and null handling
        /// as ShouldDisableCarrieSheetMode. So for any name both methods give the same answer.
        /// </summary>
        public bool ShouldDisableContinuousScan(string modelName)
        {
            if (modelName == null)
            {
                return false;
            }
            if (CDS2Models.Any(e => modelName.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when the name contains any A3 auto-duplex entry. Null returns false.
        /// </summary>
        public bool SupportsA3AutoDuplexPrint(string modelName)
        {
            if (modelName == null)
            {
                return false;
            }

            // For example, "Brother HL-J6000CDW" contains "HL-J6000CDW" and returns true.
            if (A3AutoDuplexPrintModels.Any(e => modelName.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true, disabling the mixed letter/legal mode, when the name contains any entry of
        /// AutoFixedScanModels. Null returns false.
        /// </summary>
        public bool ShouldDisableLetterLegalMixMode(string modelName)
        {
            if (modelName == null)
            {
                return false;
            }

            // Because the test is by substring, a name that carries the " series" suffix or other
            // trailing text still matches its short entry.
            if (AutoFixedScanModels.Any(e => modelName.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Case-insensitive substring test against the ADS4 family. SupportsPushScan relies on it
        /// being checked before the ADS3 rejection. modelName must be non-null.
        /// </summary>
        public bool IsADS4(string modelName)
        {
            if (ADS4Models.Any(e => modelName.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Case-insensitive substring test against the CDS3 family, without a null guard;
        /// IsSupportPowerDelivery runs the same test but returns false for null or empty names.
        /// </summary>
        public bool IsCds3(string modelName)
        {
            return CDS3Models.Any(e => modelName.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>
        /// Returns true when the name contains an entry of the CDS2, ADS2, MDS3 or MDS3e family,
        /// and false otherwise. Each match returns immediately, so the order affects only how many
        /// sets are scanned. modelName must be non-null.
        /// </summary>
        public bool ShouldExclusiveCarrierSheetAndSpecifiedFucntion(string modelName)
        {
            if (CDS2Models.Any(e => modelName.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0))
            {
                return true;
            }
            if (ADS2Models.Any(e => modelName.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0))
            {
                return true;
            }
            if (MDS3Models.Any(e => modelName.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0))
            {
                return true;
            }
            if (MDS3eModels.Any(e => modelName.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when the name contains an A5 print entry. Null returns false.
        /// </summary>
        public bool ShouldShowA5Print(string modelName)
        {
            if (modelName == null)
            {
                return false;
            }

            if (A5PrintModels.Any(e => modelName.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true only for names containing "MFC-J1800DW". Null returns false. Any name that
        /// passes here also passes ShouldShowA5Print.
        /// </summary>
        public bool ShouldShowHalfLetterPrint(string modelName)
        {
            if (modelName == null)
            {
                return false;
            }

            if (HalfLetterPrintModels.Any(e => modelName.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when the name contains a CDS3 entry, the same test as IsCds3 but with a
        /// guard first.
        /// </summary>
        public bool IsSupportPowerDelivery(string modelName)
        {
            // Null or empty names return false before any substring test is attempted.
            if (string.IsNullOrEmpty(modelName))
            {
                return false;
            }

            if (CDS3Models.Any(e => modelName.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Case-insensitive substring test against FCL_FS_Models. modelName must be non-null.
        /// </summary>
        public bool Is_FCL_FS(string modelName)
        {
            return FCL_FS_Models.Any(e => modelName.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>
        /// Case-insensitive substring test against ELLe_Pro_Models. For example, "Brother
        /// MFC-L2960DW" returns true through its "MFC-L2960DW" entry. modelName must be non-null.
        /// </summary>
        public bool Is_ELLe_Pro(string modelName)
        {
            return ELLe_Pro_Models.Any(e => modelName.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>
        /// True only for names containing "ADS-4300N" or "ADS-4700W". Those names also pass IsADS4,
        /// so callers can check these after confirming the ADS4 family. modelName must be non-null.
        /// </summary>
        public bool Is_ADS4_Middle(string modelName)
        {
            return ADS4MiddleModels.Any(e => modelName.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>
        /// True only for names containing "ADS-4900W", which also passes IsADS4. modelName must be
        /// non-null.
        /// </summary>
        public bool Is_ADS4_High(string modelName)
        {
            return ADS4HighModels.Any(e => modelName.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>
        /// Null or empty names return false. Otherwise the result is true only for names containing
        /// "MFC-J5114MDW", compared ignoring case.
        /// </summary>
        public bool Is_BHS21_Mono(string modelName)
        {
            if (string.IsNullOrEmpty(modelName))
            {
                return false;
            }

            return BHS21MonoModels.Any(e => modelName.IndexOf(e, System.StringComparison.OrdinalIgnoreCase) >= 0);
        }

    }
}
