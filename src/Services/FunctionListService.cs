/*
 * Decides which function buttons appear for a device. GetFunctionList starts from the functions
 * the app implements, removes those that ChangeDefaultService hides and keeps only those the
 * device reports. It then appends subscription buttons based on WebView2 availability, region and
 * the user's service state, followed by the buy-supplies entry. GetWFLFunctionList reuses that
 * list without Print. TransformFunctionType maps the device's reported function kinds onto the
 * app's Function values so the two sets can be intersected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Platform;
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    public class FunctionListService : IFunctionListService
    {
        public IEnumerable<Function> GetFunctionList(DeviceInfoCapability deviceInfoCapability, Elravo.Common.Descriptor.Device.ServiceInformation serviceInformation = null)
        {
            ChangeDefaultService defaultService = new ChangeDefaultService();

            // Base set of functions the app implements; Fax, and anything else the device reports,
            // can never survive the intersection below.
            List<Function> resultFunctionList = new List<Function>() { Function.Print, Function.Scan, Function.Copy };

            /* nullのときは、DeviceInfoCapabiliyを取得してないときなので、デフォルト扱い */
            if (deviceInfoCapability == null)
            {
                /* 非表示したデバイスなら無視する */
                if (defaultService.ShouldHideSelectDeviceButton())
                {
                    // With no capability data and the select-device button hidden, no buttons are
                    // shown at all.
                    return new List<Function>();
                }
                // Otherwise the result is just Print and Scan; the method returns before the
                // hidden-list, subscription and buy-supplies steps run.
                resultFunctionList.Remove(Function.Copy);
                return resultFunctionList;
            }
            // Deferred query over the device's SupportedFunctionsList; unsupported kinds become
            // Function.Unknown.
            var deviceFuntionList = from function in deviceInfoCapability.SupportedFunctionsList
                                    select TransformFunctionType(function);

            // The hidden list is kept because it is also used below to suppress subscription
            // buttons.
            List<Function> hiddenFunctionList = defaultService.GetHiddenFunctionList();
            foreach (var hidden in hiddenFunctionList)
            {
                if (resultFunctionList.Contains(hidden))
                {
                    resultFunctionList.Remove(hidden);
                }
            }


            //--------------------------------------------------------------
            // 実装した機能から算出
            //--------------------------------------------------------------
            var result = Enumerable.Intersect(resultFunctionList, deviceFuntionList);

            // Both services are resolved from the MvvmCross container, so they must be registered
            // before this runs.
            var visibilityChecker = Mvx.Resolve<IServiceVisibilityChecker>();
            var localizeService = Mvx.Resolve<ILocalizeService>();
            //-------------------------------
            //サブスクリプションサービスボタンの表示
            // @since 21.9.23 9月のアップデートより、CAとUSでサービスリストの値が変化しなくなるため、機器実装判定とサービスボタンの表示判定を分離
            // @since 22.3 RPA上で気付いたASはサービスリストなしで２つのボタンを表示しないように修正
            //-------------------------------
            if (visibilityChecker.IsWebView2RutimeInstalled())
            {
                // BPlus対象国
                if (visibilityChecker.CheckBPlusCountry(false))
                {
                    // The US and Canada branches read visibility and the service list from this
                    // shared authentication singleton.
                    UserAuthenticationService service = UserAuthenticationService.Instance;
                    if (localizeService.GetCurrentRegion() == "US")
                    {
                        //ボタン表示可否が許可されているものだけ表示する
                        //表示許可がないとき ：　ボタン表示しない、　許可があるけど以下のリストに該当するとき　：　ボタン表示しない
                        if (service.IsServiceVisivle && serviceInformation?.HasSubscriptionServiceCapability == true && !hiddenFunctionList.Contains(Function.SubscriptionService) && !service.ServiceList.Contains("brsupplies_us"))
                        {
                            // In the US, SubscriptionService is added only if services are
                            // visible, the device has the capability, the function is not hidden
                            // and "brsupplies_us" is absent from the user's service list. ToList
                            // fixes the current items before Append adds one at the end.
                            result = result.ToList().Append(Function.SubscriptionService);
                        }
                        if (service.IsServiceVisivle && serviceInformation?.HasBplusServiceCapability == true && !hiddenFunctionList.Contains(Function.SubscriptionService_USStore))
                        {
                            // The US store button ignores the service list; it needs visibility,
                            // HasBplusServiceCapability and not being hidden.
                            result = result.ToList().Append(Function.SubscriptionService_USStore);
                        }
                    }
                    else if (localizeService.GetCurrentRegion() == "CA")
                    {
                        //ボタン表示可否が許可されているものだけ表示する
                        //表示許可がないとき ：　ボタン表示しない、　許可があるけど以下のリストに該当するとき　：　ボタン表示しない
                        if (service.IsServiceVisivle && serviceInformation?.HasSubscriptionServiceCapability == true && !hiddenFunctionList.Contains(Function.SubscriptionService))
                        {
                            // Canada applies the same checks as the US, without the
                            // "brsupplies_us" exclusion.
                            result = result.ToList().Append(Function.SubscriptionService);
                        }
                        if (service.IsServiceVisivle && serviceInformation?.HasBplusServiceCapability == true && !hiddenFunctionList.Contains(Function.SubscriptionService_USStore))
                        {
                            result = result.ToList().Append(Function.SubscriptionService_USStore);
                        }
                    }
                    else if (localizeService.IsEuropeanArea())
                    {
                        // @since 22.4 ヨーロッパも見た目の都合上、CAと同じようにボタンを表示する。マジックナンバーを省きたかったので、SubscriptionServiceリストにない場合で判定
                        if (!service.ServiceList.Contains("cmps"))
                        {
                            //ボタン表示可否が許可されているものだけ表示する
                            //表示許可がないとき ：　ボタン表示しない、　許可があるけど以下のリストに該当するとき　：　ボタン表示しない
                            if (serviceInformation?.HasSubscriptionServiceCapability == true && !hiddenFunctionList.Contains(Function.SubscriptionService))
                            {
                                // The European branch runs only when "cmps" is absent from the
                                // service list and, unlike the US and Canada, does not check
                                // IsServiceVisivle.
                                result = result.ToList().Append(Function.SubscriptionService);
                            }
                            if (serviceInformation?.HasBplusServiceCapability == true && !hiddenFunctionList.Contains(Function.SubscriptionService_USStore))
                            {
                                result = result.ToList().Append(Function.SubscriptionService_USStore);
                            }
                        }
                    }
                    else
                    {
                        //ボタン表示可否が許可されているものだけ表示する
                        //表示許可がないとき ：　ボタン表示しない、　許可があるけど以下のリストに該当するとき　：　ボタン表示しない
                        if (serviceInformation?.HasSubscriptionServiceCapability == true && !hiddenFunctionList.Contains(Function.SubscriptionService))
                        {
                            // Any other region that passes CheckBPlusCountry gets only
                            // SubscriptionService and never the store button.
                            result = result.ToList().Append(Function.SubscriptionService);
                        }
                    }
                }
                else
                {
                    //ボタン表示可否が許可されているものだけ表示する
                    //表示許可がないとき ：　ボタン表示しない、　許可があるけど以下のリストに該当するとき　：　ボタン表示しない
                    if (serviceInformation?.HasSubscriptionServiceCapability == true && !hiddenFunctionList.Contains(Function.SubscriptionService))
                    {
                        // Outside the CheckBPlusCountry set, SubscriptionService is the only
                        // possible addition.
                        result = result.ToList().Append(Function.SubscriptionService);
                    }
                }
            }

            //-------------------------------
            // 便利ツール表示
            //-------------------------------
            if (ApplicationService.Instance.IsShowBuySuppliesButton)
            {
                // BasketIn is appended whenever the application flag is set, without consulting
                // the hidden list.
                result = result.ToList().Append(Function.BasketIn);
            }

            

            // If nothing was appended, the returned sequence is still the deferred intersection
            // and is recomputed each time it is enumerated.
            return result;
        }

        public IEnumerable<Function> GetWFLFunctionList(DeviceInfoCapability deviceInfoCapability)
        {
            // No serviceInformation is passed, so every "== true" capability check is false and no
            // subscription entry can appear in this list.
            var functionList = GetFunctionList(deviceInfoCapability).ToList();

            if (functionList.Contains(Function.Print))
            {
                // Intersect yields distinct values, so removing the first Print removes it
                // entirely.
                functionList.Remove(Function.Print);
            };

            return functionList;
        }

        private Function TransformFunctionType(DeviceInfoCapability.Types.SupportFunction function)
        {
            switch (function)
            {
                case DeviceInfoCapability.Types.SupportFunction.Print:
                    {
                        return Function.Print;
                    }
                case DeviceInfoCapability.Types.SupportFunction.Scan:
                    {
                        return Function.Scan;
                    }
                case DeviceInfoCapability.Types.SupportFunction.Copy:
                    {
                        return Function.Copy;
                    }
                case DeviceInfoCapability.Types.SupportFunction.Fax:
                    {
                        return Function.Fax;
                    }
                // Any device function kind other than the four listed maps to Unknown, which the
                // base list never contains, so such kinds are dropped by the intersection.
                default:
                    return Function.Unknown;
            }
        }
    }
}
