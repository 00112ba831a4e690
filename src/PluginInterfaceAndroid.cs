/*
 * The Android flavour of PluginInterface that PluginInterface.Instance creates. The Android
 * plug-ins themselves are the nested classes of PluginInterface (AdMobAndroid,
 * GoogleAnalyticsAndroid, NativeManagerAndroid, ...), so this adds nothing of its own.
 */

public class PluginInterfaceAndroid : PluginInterface
{
}
