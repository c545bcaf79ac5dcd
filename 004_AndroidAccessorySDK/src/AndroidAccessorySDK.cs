/*
 * Declares an empty public class with only a parameterless constructor.
 */
namespace AndroidAccessorySDK {

public class AndroidAccessorySDK {
    public AndroidAccessorySDK() {
    }
}
}
