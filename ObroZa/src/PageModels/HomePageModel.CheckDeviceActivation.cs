/*
 * Decides whether the current device should be registered or deregistered for a product, based on
 * the product's activation status and the device records stored on the server. A device check runs
 * first and can stop the whole flow with an alert. The activation key and user id both come from
 * `settingsService`. For status 4, the first device record returned is updated so that one of its
 * five device slots carries this device's key, info and type. A nonzero reply from that update
 * then leads to `Register` or `Deregister`. For statuses 2 and 1, a counter, a limit and the
 * product's serial key decide whether `Register` or `Deregister` runs.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ObroZa.Contracts;
using ObroZa.Models;

namespace ObroZa.PageModels
{
    public partial class HomePageModel : FreshMvvm.FreshBasePageModel
    {
        /// <summary>
        /// Because the method is `async void`, callers cannot await it or catch its exceptions, and
        /// it returns to them at its first unfinished await.
        /// </summary>
        private async void CheckDeviceActivation(Product product)
        {
            // If this check fails, an alert is shown and the method returns before any service
            // call is made.
            if (!DeviceChecks.Check(DependencyService.Get<IDeviceService>()))
            {
                await CoreMethods.DisplayAlert(StringResources.Get(8890), StringResources.Get(8878), StringResources.Get(8845));
                return;
            }

            await productService.GetActivatedProducts(ActivationKeys.GetActivationKey(settingsService));
            // Only the first entry, `device[0]`, is read below. A null list skips the whole status
            // 4 block. An empty list makes `device[0]` throw, which lands in the catch.
            List<WithinDevice> device = await productActivationService.GetWithinDevices(UserIdProvider.Get(settingsService), ActivationKeys.GetActivationKey(settingsService));

            try
            {
                // Holds the update call's reply. It stays 0 when no slot branch matches, which
                // leads to the alert in the else of the later `x != 0` check.
                int x = 0;

                // The slot update runs only for activation status 4.
                if (device != null && ActivationStatusProvider.Get(product) == 4)
                {
                    int type;
                    // Chooses 3 or 1 from a second device check, and writes it as the chosen
                    // slot's `DeviceNType`.
                    if (DeviceChecks2.Check(DependencyService.Get<IDeviceService>()))
                    {
                        type = 3;
                    }
                    else
                    {
                        type = 1;

                    }
                    // The branches are tried in order and only the first match sends an update.
                    // Every branch other than this one also requires a minimum product level: 2,
                    // 3, 4 and 5 in turn.
                    if (DeviceKeyReader.Get(device[0]) == InitialData.device_key)
                    {
                        // Each branch copies the record's ids and all five in-use flags, and
                        // inverts only the flag of the slot being written.
                        UpdateDevice1 dev = new UpdateDevice1();
                        dev.ActivationId = ActivationIdReader.Get(device[0]);
                        dev.UserId = UserIdReader.Get(device[0]);
                        dev.SerialKeyId = SerialKeyIdReader.Get(device[0]);
                        dev.Id = WithinDeviceIdReader.Get(device[0]);
                        // Inverted, not forced to true: a record whose flag is already true is
                        // sent with false.
                        dev.IsDevice1InUse = !Device1InUseReader.Get(device[0]);
                        dev.IsDevice2InUse = Device2InUseReader.Get(device[0]);
                        dev.IsDevice3InUse = Device3InUseReader.Get(device[0]);
                        dev.IsDevice4InUse = Device4InUseReader.Get(device[0]);
                        dev.IsDevice5InUse = Device5InUseReader.Get(device[0]);
                        dev.Device1Key = InitialData.device_key;
                        dev.Device1Info = SystemInfoProvider.GetDeviceInfo(DependencyService.Get<IDeviceService>());
                        dev.Device1Type = type;
                        // Every branch sends its payload through the same
                        // `WithinDeviceUpdateCall1` with the current activation key.
                        x = await productActivationService.WithinDeviceUpdateCall1(ActivationKeys.GetActivationKey(settingsService), dev);
                    }

                    else if ((Device1KeyReader.Get(device[0]) == null || (string)Device1KeyReader.Get(device[0]) == InitialData.device_key) && ProductLevelReader.Get(product) >= 2)
                    {
                        // Example: a product at level 3 whose record has a null second-branch key
                        // gets an `UpdateDevice2` here. The `UpdateDevice3` branch is never
                        // reached in that case.
                        UpdateDevice2 dev = new UpdateDevice2();
                        dev.ActivationId = ActivationIdReader.Get(device[0]);
                        dev.UserId = UserIdReader.Get(device[0]);
                        dev.SerialKeyId = SerialKeyIdReader.Get(device[0]);
                        dev.Id = WithinDeviceIdReader.Get(device[0]);
                        dev.IsDevice1InUse = Device1InUseReader.Get(device[0]);
                        dev.IsDevice2InUse = !Device2InUseReader.Get(device[0]);
                        dev.IsDevice3InUse = Device3InUseReader.Get(device[0]);
                        dev.IsDevice4InUse = Device4InUseReader.Get(device[0]);
                        dev.IsDevice5InUse = Device5InUseReader.Get(device[0]);
                        dev.Device2Key = InitialData.device_key;
                        dev.Device2Info = SystemInfoProvider.GetDeviceInfo(DependencyService.Get<IDeviceService>());
                        dev.Device2Type = type;
                        x = await productActivationService.WithinDeviceUpdateCall1(ActivationKeys.GetActivationKey(settingsService), dev);
                    }

                    else if ((Device3KeyReader.Get(device[0]) == null || (string)Device3KeyReader.Get(device[0]) == InitialData.device_key) && ProductLevelReader.Get(product) >= 3)
                    {
                        // Reached only when both earlier branches fail and the product level is at
                        // least 3.
                        UpdateDevice3 dev = new UpdateDevice3();
                        dev.ActivationId = ActivationIdReader.Get(device[0]);
                        dev.UserId = UserIdReader.Get(device[0]);
                        dev.SerialKeyId = SerialKeyIdReader.Get(device[0]);
                        dev.Id = WithinDeviceIdReader.Get(device[0]);
                        dev.IsDevice1InUse = Device1InUseReader.Get(device[0]);
                        dev.IsDevice2InUse = Device2InUseReader.Get(device[0]);
                        dev.IsDevice3InUse = !Device3InUseReader.Get(device[0]);
                        dev.IsDevice4InUse = Device4InUseReader.Get(device[0]);
                        dev.IsDevice5InUse = Device5InUseReader.Get(device[0]);
                        dev.Device3Key = InitialData.device_key;
                        dev.Device3Info = SystemInfoProvider.GetDeviceInfo(DependencyService.Get<IDeviceService>());
                        dev.Device3Type = type;
                        x = await productActivationService.WithinDeviceUpdateCall1(ActivationKeys.GetActivationKey(settingsService), dev);
                    }

                    else if ((Device4KeyReader.Get(device[0]) == null || (string)Device4KeyReader.Get(device[0]) == InitialData.device_key) && ProductLevelReader.Get(product) >= 4)
                    {
                        UpdateDevice4 dev = new UpdateDevice4();
                        dev.ActivationId = ActivationIdReader.Get(device[0]);
                        dev.UserId = UserIdReader.Get(device[0]);
                        dev.SerialKeyId = SerialKeyIdReader.Get(device[0]);
                        dev.Id = WithinDeviceIdReader.Get(device[0]);
                        dev.IsDevice1InUse = Device1InUseReader.Get(device[0]);
                        dev.IsDevice2InUse = Device2InUseReader.Get(device[0]);
                        dev.IsDevice3InUse = Device3InUseReader.Get(device[0]);
                        dev.IsDevice4InUse = !Device4InUseReader.Get(device[0]);
                        dev.IsDevice5InUse = Device5InUseReader.Get(device[0]);
                        dev.Device4Key = InitialData.device_key;
                        dev.Device4Info = SystemInfoProvider.GetDeviceInfo(DependencyService.Get<IDeviceService>());
                        dev.Device4Type = type;
                        x = await productActivationService.WithinDeviceUpdateCall1(ActivationKeys.GetActivationKey(settingsService), dev);
                    }

                    else if ((Device2KeyReader.Get(device[0]) == null || (string)Device2KeyReader.Get(device[0]) == InitialData.device_key) && ProductLevelReader.Get(product) >= 5)
                    {
                        // The condition that reaches this branch reads `Device2KeyReader`, while
                        // the payload it builds writes the `Device5` fields.
                        UpdateDevice5 dev = new UpdateDevice5();
                        dev.ActivationId = ActivationIdReader.Get(device[0]);
                        dev.UserId = UserIdReader.Get(device[0]);
                        dev.SerialKeyId = SerialKeyIdReader.Get(device[0]);
                        dev.Id = WithinDeviceIdReader.Get(device[0]);
                        dev.IsDevice1InUse = Device1InUseReader.Get(device[0]);
                        dev.IsDevice2InUse = Device2InUseReader.Get(device[0]);
                        dev.IsDevice3InUse = Device3InUseReader.Get(device[0]);
                        dev.IsDevice4InUse = Device4InUseReader.Get(device[0]);
                        dev.IsDevice5InUse = !Device5InUseReader.Get(device[0]);
                        dev.Device5Key = InitialData.device_key;
                        dev.Device5Info = SystemInfoProvider.GetDeviceInfo(DependencyService.Get<IDeviceService>());
                        dev.Device5Type = type;
                        x = await productActivationService.WithinDeviceUpdateCall1(ActivationKeys.GetActivationKey(settingsService), dev);
                    }

                    // A nonzero reply is followed by the same serial-key rule as status 2:
                    // register when the serial key is empty, deregister when it equals this
                    // device's key, and otherwise do nothing.
                    if (x != 0)
                    {
                        if (String.IsNullOrEmpty(SerialKeyReader.Get(product)))
                        {
                            Register(product);
                        }

                        else
                        {
                            if (SerialKeyReader.Get(product) == InitialData.device_key) Deregister(product);
                        }
                    }

                    else
                    {

                        // Shown when no branch ran or the update reported 0.
                        await Application.Current.MainPage.DisplayAlert(StringResources.Get(8846), StringResources.Get(8949), StringResources.Get(8845));
                    }

                }
            }

            catch (Exception e)
            {
                // Any exception in the status 4 block ends up here. After the alert, execution
                // continues to the status 2 and 1 checks instead of returning.
                await Application.Current.MainPage.DisplayAlert(StringResources.Get(8917), StringResources.Get(8914), StringResources.Get(8726));
            }



            // The status is read again from the product, after any `Register` or `Deregister` call
            // above.
            if (ActivationStatusProvider.Get(product) == 2)
            {
                // Reaching the limit counts as full. For example, a counter of 3 with a limit of 3
                // shows the alert and returns, while 2 of 3 goes on to the serial-key check.
                if (ActivationCounter.Get(product) >= ActivationLimitProvider.Get(product))
                {
                    await CoreMethods.DisplayAlert(StringResources.Get(8723), StringResources.Get(8705), StringResources.Get(8845));
                    return;
                }

                else
                {
                    // With no serial key the device is registered. A serial key equal to this
                    // device's key deregisters, and any other key leaves the product unchanged.
                    if (String.IsNullOrEmpty(SerialKeyReader.Get(product)))
                    {
                        Register(product);
                    }

                    else if (SerialKeyReader.Get(product) == InitialData.device_key)
                    {
                        Deregister(product);
                    }
                }
            }

            if (ActivationStatusProvider.Get(product) == 1)
            {
                // For status 1, registration happens only when there is no serial key and the
                // counter is exactly 0. Otherwise the method ends without action.
                if (String.IsNullOrEmpty(SerialKeyReader.Get(product)) && ActivationCounter.Get(product) == 0)
                {
                    Register(product);
                }
            }
        }
    }
}
