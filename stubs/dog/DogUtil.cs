// Stands in for the dongle (a USB key device and its licence check). The device and its library
// are not here and no key is made: this stand-in always refuses, so the licence check stays in
// force and nothing gated by it runs.
namespace dog
{
    public class DogUtil
    {
        public bool CheckKeyStatus(int id) => false;
    }
}
