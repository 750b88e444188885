using UnityEngine;
using UnitTest;
