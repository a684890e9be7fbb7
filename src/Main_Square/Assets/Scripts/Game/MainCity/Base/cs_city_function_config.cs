//主城功能的配置 (the template a CityFunction is created from; its callers read no member of it)
public class cs_city_function_config
{
}
