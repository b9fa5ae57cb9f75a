using UnityEngine;
using Engine.Loader;

namespace Engine.Datas
{
}
