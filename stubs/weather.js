// Stand-in for the public weather API (an Open-Meteo style forecast query), which needs the
// network: GET /v1/forecast?latitude=&longitude=&start_date=&end_date=&daily=a,b answers one
// value a day for each asked daily variable, worked out from the place and the day of the year
// by a plain seasonal model. Usage: node weather.js PORT
const http = require('http');

const units = { temperature_2m_max: '°C', temperature_2m_min: '°C', precipitation_sum: 'mm', weather_code: 'wmo code' };

function day(latitude, longitude, date) {
  const dayOfYear = (date - Date.UTC(date.getUTCFullYear(), 0, 1)) / 86400000 + 1;
  // Warmest in mid-July north of the equator and mid-January south of it.
  const season = Math.cos(2 * Math.PI * (dayOfYear - 196) / 365.25) * Math.sign(latitude);
  const mean = 27 - 0.4 * Math.abs(latitude) + 0.3 * Math.abs(latitude) * season + 3 * Math.sin(dayOfYear * 0.9 + longitude);
  const rain = Math.max(0, 8 * Math.sin(dayOfYear * 1.7 + latitude + longitude));
  const round = (x) => Math.round(x * 10) / 10;
  return {
    temperature_2m_max: round(mean + 5),
    temperature_2m_min: round(mean - 5),
    precipitation_sum: round(rain),
    weather_code: rain === 0 ? 0 : mean < 0 ? 71 : rain > 4 ? 63 : 61
  };
}

function answer(query) {
  const latitude = Number(query.get('latitude'));
  const longitude = Number(query.get('longitude'));
  const start = new Date(query.get('start_date') + 'T00:00:00Z');
  const end = new Date(query.get('end_date') + 'T00:00:00Z');
  const asked = (query.get('daily') || '').split(',').filter((x) => x);
  if (!query.get('latitude') || !query.get('longitude') || !(Math.abs(latitude) <= 90) || !(Math.abs(longitude) <= 180)) {
    return [400, { error: true, reason: 'latitude and longitude are required, within -90..90 and -180..180' }];
  }
  if (isNaN(start) || isNaN(end) || end < start) {
    return [400, { error: true, reason: 'start_date and end_date must be dates (yyyy-mm-dd), the end not before the start' }];
  }
  const unknown = asked.find((x) => !(x in units));
  if (unknown) {
    return [400, { error: true, reason: `unknown daily variable: ${unknown}` }];
  }
  const daily = { time: [] };
  asked.forEach((x) => { daily[x] = []; });
  for (let d = start; d <= end; d = new Date(d.getTime() + 86400000)) {
    const values = day(latitude, longitude, d);
    daily.time.push(d.toISOString().slice(0, 10));
    asked.forEach((x) => daily[x].push(values[x]));
  }
  const dailyUnits = { time: 'iso8601' };
  asked.forEach((x) => { dailyUnits[x] = units[x]; });
  return [200, { latitude, longitude, utc_offset_seconds: 0, timezone: 'GMT', daily_units: dailyUnits, daily }];
}

http.createServer((request, response) => {
  const url = new URL(request.url, 'http://127.0.0.1');
  const [status, body] = url.pathname === '/v1/forecast' ? answer(url.searchParams) : [404, { error: true, reason: 'Not Found' }];
  response.writeHead(status, { 'Content-Type': 'application/json; charset=utf-8' });
  response.end(JSON.stringify(body));
}).listen(Number(process.argv[2]), '127.0.0.1');
