// One shared T, made when first asked for; it outlives the scenes.
public static class Singleton<T> where T : new() {
    public static readonly T Instance = new T();
}
